/*
 * Declares four delegate signatures: three parameterless void callbacks and one taking a float
 * progress.
 */
using UnityEngine;
using UnityEngine.UI;
public delegate void OnManagerUpdate();
public delegate void OnResourceLoadOverEventHandle();
public delegate void OnResourceLoadingEventHandle(float progress);
public delegate void CallBack_Void();
