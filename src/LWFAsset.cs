/*
 * Points to a serialized asset and, when no bundle name is set, loads it synchronously from
 * Resources and passes it to a callback.
 */
using System;

using UnityEngine;

[Serializable]
public class LWFAsset
{
    public string assetPath = string.Empty;

    public string assetBundleName = string.Empty;


    public void LoadAsset<T>(Action<T> callback)
    {
        if (string.IsNullOrEmpty(assetBundleName))
        {
            T result = default(T);

            // Keeps the text from the last GHConst.RESOURCES marker onward, then drops the marker
            // and the file extension to get the path Resources.Load expects.
            string path = assetPath.Substring(assetPath.LastIndexOf(GHConst.RESOURCES));
            path = path.Replace(GHConst.RESOURCES, string.Empty);
            path = path.Remove(path.LastIndexOf('.'));

            object asset = Resources.Load(path);
            // A missing asset leaves result as default(T), and the callback still runs.
            if (asset != null)
            {
                result = (T)asset;
            }

            if ( callback != null )
            callback(result);
        }else
        {
        }
    }
}
