/*
 * Marks an object with a public Damage method that other code can call.
 */
using UnityEngine;

public class AttackPoint : MonoBehaviour
{
    public void Damage()
    {

    }
}
