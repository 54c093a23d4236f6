/*
 * Declares a parameterless void callback, used by IAP for login and payment results.
 */
using UnityEngine;

public delegate void ExecuteAction();
