/*
 * Static, application-wide dictionaries and a queue for caching loaded textures, audio clips,
 * asset bundles and skeleton data assets. None of the shown code adds to or clears them, so
 * entries stay until other code removes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class ResourceData
{

    /// <summary>
    /// Two-level lookup: an outer string key leads to an inner map from string to texture.
    /// </summary>
    public static Dictionary<string, Dictionary<string, Texture2D>> loadedTextureData = new Dictionary<string, Dictionary<string, Texture2D>> ();

    public static Dictionary<string, AudioClip> audioData = new Dictionary<string, AudioClip> ();
    public static Queue audioDataKey = new Queue ();

    public static Dictionary<GameObject, List<AssetBundle>> _spineAssetBundles = new Dictionary<GameObject, List<AssetBundle>> ();
    public static Dictionary<string, SkeletonDataAsset> _loadedCharacterAnimeData = new Dictionary<string, SkeletonDataAsset> ();
    public static Dictionary<string, SkeletonDataAsset> _loadedSupporterAnimeData = new Dictionary<string, SkeletonDataAsset> ();
    public static Dictionary<string, SkeletonDataAsset> _loadedOtherAnimeData = new Dictionary<string, SkeletonDataAsset> ();

}
