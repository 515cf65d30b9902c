/*
 * Serializable data holder that groups one shader name with textures, size values, UV arrays, mesh
 * combine instances, bone transforms and per-entry texture-presence flags; it defines no methods.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class CombineInfo
{
	public string ShaderName;
	public List<Texture2D> MainTex = new List<Texture2D>();
    public int m_width;
    public int m_height;
    public List<Vector2[]> UVList = new List<Vector2[]>();
    public List<CombineInstance> CombineList = new List<CombineInstance>();
    public List<Transform> m_boneList = new List<Transform>();
    public int m_uvCount;
    public int m_count;
    public List<bool> m_IsHaveMainTex = new List<bool>();
    public List<bool> m_IsHaveNormalTex = new List<bool>();
   
}
