// Stand-in for the Fast Shadow Projector asset's components: plain components, no shadows drawn.
using UnityEngine;

public class ShadowProjector : MonoBehaviour { }

public class GlobalProjectorManager : MonoBehaviour { }
