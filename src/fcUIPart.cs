/*
 * An fcUIBase subtype that adds no members of its own.
 */
using UnityEngine;

public class fcUIPart : fcUIBase
{

}
