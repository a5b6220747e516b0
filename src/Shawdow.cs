/*
 * After every Update, snaps this object onto followTran's position and leaves its rotation
 * untouched.
 */
using UnityEngine;

public class Shawdow : MonoBehaviour
{
    public Transform followTran;

    private void LateUpdate()
    {
        transform.position = followTran.position;
    }

}
