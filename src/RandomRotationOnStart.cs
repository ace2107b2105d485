/*
 * On start, sets this object's Euler angles to the entry that Random() returns from _rotations.
 */
using System;
using System.Collections.Generic;
using CandyCoded;
using UnityEngine;
using UnityEngine.Serialization;

public class RandomRotationOnStart : MonoBehaviour {

    // serialize fields

    [SerializeField] private List<Vector3> _rotations;


    private void Start() {
        transform.eulerAngles = _rotations.Random();
    }
}
