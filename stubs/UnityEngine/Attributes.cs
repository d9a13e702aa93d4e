// Stand-in for the Unity engine's script attributes and small enums (UnityEngine.SerializeField,
// HideInInspector, HideFlags, SendMessageOptions): the serializer stand-in reads SerializeField.
using System;

namespace UnityEngine
{
    // A private field with it is serialized (and copied by Instantiate) like a public one.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    // Hides a field in the inspector only; the field is still serialized.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// Only two of Unity's HideFlags members exist here, with Unity's values.
    /// </summary>
    [Flags]
    public enum HideFlags { NotEditable = 8, HideAndDontSave = 61 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
