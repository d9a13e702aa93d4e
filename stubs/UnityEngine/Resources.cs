// Stand-in for UnityEngine.Resources (Unity engine): Load returns what the host registered for the path
// (EngineHost.RegisterResource), a prefab asset; FindObjectsOfTypeAll also sees inactive objects and prefabs.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = EngineHost.LoadResource(path);
            if (o is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.FindAll(type, true, true);

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
