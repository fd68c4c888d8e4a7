using UnityEngine;

/// <summary>
/// Common_Action 의 연출이 끝났을 때 (대상 오브젝트)
/// </summary>
public delegate void ActionFinishDelegate(GameObject targetObj);
