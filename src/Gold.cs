/*
 * A collectable whose PickUp keeps the empty base behaviour.
 */
using UnityEngine;

public class Gold : Collectable
{

}
