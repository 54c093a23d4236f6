/*
 * A callback that receives a page index as its only argument.
 */
using UnityEngine;

public delegate void OnPageDelegate(int idx);
