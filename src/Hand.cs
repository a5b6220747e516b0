/*
 * A MonoBehaviour with no behaviour; its only member is an empty public constructor.
 */
using UnityEngine;

public class Hand : MonoBehaviour
{
    public Hand()
    {
    }
}
