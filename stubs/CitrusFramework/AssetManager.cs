// Stand-in for CitrusFramework's AssetManager: loads prefab instances; the prefabs are missing, so each is a placeholder.

using UnityEngine;

namespace CitrusFramework
{
    public class AssetManager : Singleton<AssetManager>
    {
        public GameObject LoadInstance(string name, Transform parent)
        {
            return LoadInstance(name, parent, Vector3.zero);
        }

        // A placeholder GameObject named after the asset, under the parent at the local position; it gains any
        // component looked up on it (GameObject.GetComponent).
        public GameObject LoadInstance(string name, Transform parent, Vector3 localPos)
        {
            GameObject instance = new GameObject(name);
            instance.IsPlaceholder = true;
            instance.transform.parent = parent;
            instance.transform.localPosition = localPos;
            return instance;
        }

        // The rotation is not kept: the stand-in's transforms have none.
        public GameObject LoadInstance(string name, Transform parent, Vector3 pos, Vector3 euler, Vector3 scale)
        {
            GameObject instance = LoadInstance(name, parent, pos);
            instance.transform.localScale = scale;
            return instance;
        }

        public void DeSpawn(GameObject go)
        {
            Object.Destroy(go);
        }

        // Taken off the scene after `delay` seconds of frames.
        public void DeSpawn(GameObject go, float delay)
        {
            Singleton<UnityTimer>.Instance.StartTimer(delay, delegate
            {
                Object.Destroy(go);
            });
        }
    }
}
