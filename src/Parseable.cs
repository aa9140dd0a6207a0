/*
 * Base class whose virtual info-vector setter does nothing and whose getter returns zero.
 */
using UnityEngine;

public class Parseable : MonoBehaviour
{
    public virtual void SetInfoVector(Vector3 infoVector)
    {}

    public virtual Vector3 GetInfoVector()
    {
        return new Vector3(0,0,0);
    }
}
