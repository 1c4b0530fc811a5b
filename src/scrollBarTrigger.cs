/*
 * An empty behaviour with no handlers, so attaching it changes nothing.
 */
using UnityEngine;

public class scrollBarTrigger : MonoBehaviour
{
}
