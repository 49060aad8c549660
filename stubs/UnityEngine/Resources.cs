// Stand-in for Unity's UnityEngine.Resources: text assets from Resources/<path>.txt beside the program; sprites are blank placeholders.

using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // A TextAsset is read from the file (null if missing); a Sprite is a placeholder named after the path's
        // last part, as Unity names an asset after its file; any other type is not found.
        public static T Load<T>(string path) where T : Object
        {
            string assetName = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                if (!File.Exists(file))
                {
                    return null;
                }
                TextAsset asset = new TextAsset(File.ReadAllText(file));
                asset.name = assetName;
                return asset as T;
            }
            if (typeof(T) == typeof(Sprite))
            {
                Sprite sprite = new Sprite();
                sprite.name = assetName;
                return sprite as T;
            }
            return null;
        }
    }
}
