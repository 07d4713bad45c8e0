/*
 * Non-generic UnityEvent<bool> subclass, usable as a serialized inspector event.
 */
using UnityEngine.Events;

public class UnityBoolEvent: UnityEvent<bool>{}
