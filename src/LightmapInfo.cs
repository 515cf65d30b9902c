/*
 * Declares a serializable lightmap entry with a scene name, far and near lightmap name arrays, a
 * name, a lightmap index and a scale-offset vector, plus a store that lists them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class LightMap
{
    public string sceneName;
    public string[] lightMapFarName;
    public string[] lightMapNearName;
    public string name;
    public int lightmapIndex;
    public Vector4 lightmapScaleOffset;
}

public class LightMaps : StaticStore<LightMaps>
{
    public List<LightMap> LightMapInfos = new List<LightMap>();
}
