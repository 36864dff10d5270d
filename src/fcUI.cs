using UnityEngine;

/// <summary>
/// fc UI.
/// </summary>
public class fcUI : fcUIBase {

}
