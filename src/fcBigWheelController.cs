/*
 * Declares an empty class with no fields or methods, so nothing here runs.
 */
using UnityEngine;

public class fcBigWheelController
{

}
