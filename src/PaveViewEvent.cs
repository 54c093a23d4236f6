/*
 * Serializable UnityEvent with one int argument, so listeners can be assigned in the Inspector.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

[System.Serializable]
public class PaveViewEvent : UnityEvent<int>
{



}
