/*
 * Holds the tuning for a breakable chest as an asset: how many hits open it, and three drop tiers,
 * each with a probability and counts of bags and coins.
 */
using UnityEngine;

public class ChestValues : ScriptableObject
{
    [Header("Variables generales")]
    [Tooltip("Numero de golpes necesarios para abrir el cofre")] public int hitsToOpen;
    [Header("Variables probabilidad dropeo 1")]
    [Tooltip("Probabilidad de dropeo 1")] [Range(0, 1)] public float probabilityOne;
    [Tooltip("Numero de bolsas dropeadas en la probabilidad 1")] public int bagsProbOne;
    [Tooltip("Numero de monedas dropeadas en la probabilidad 1")] public int coinsProbOne;
    [Header("Variables probabilidad dropeo 2")]
    [Tooltip("Probabilidad de dropeo 2")] [Range(0, 1)] public float probabilityTwo;
    [Tooltip("Numero de bolsas dropeadas en la probabilidad 2")] public int bagsProbTwo;
    [Tooltip("Numero de monedas dropeadas en la probabilidad 2")] public int coinsProbTwo;
    [Header("Variables probabilidad dropeo 3")]
    [Tooltip("Probabilidad de dropeo 3")] [Range(0, 1)] public float probabilityThree;
    [Tooltip("Numero de bolsas dropeadas en la probabilidad 3")] public int bagsProbThree;
    [Tooltip("Numero de monedas dropeadas en la probabilidad 3")] public int coinsProbThree;
}
