/*
 * Empty fcUI subtype; fcUIBase.Hide returns each one found under a hidden UI to fcUIPool.
 */
using UnityEngine;

public class fcUIRecycle : fcUI
{

}
