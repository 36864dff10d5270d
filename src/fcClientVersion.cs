/*
 * Holds the client's version number as a compile-time integer constant.
 */
using UnityEngine;

public class fcClientVersion
{
	public const int CLIENT_VERSION = 5;
}
