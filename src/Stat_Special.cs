/*
 * Adds the real-value range that Stat maps its stat-scale values onto.
 */
using UnityEngine;

public class Stat_Special : Stat
{
    [Tooltip("Valor real interno mínimo")]
    public float realValueMin;
    [Tooltip("Valor real interno máximo")]
    public float realValueMax;
}
