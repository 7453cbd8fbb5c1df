/*
 * An abstract MonoBehaviour base whose protected constructor adds no members.
 */
using UnityEngine;

public abstract class DWBehaviour : MonoBehaviour
{
    protected DWBehaviour()
    {
    }
}
