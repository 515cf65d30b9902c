/*
 * Merges the skinned mesh parts under Role that also appear by name in source.Parts into one
 * SkinnedMeshRenderer per shader name, packing their main textures into an atlas and remapping
 * their UVs onto it. LoadHip must run first, because PickElement matches each part's bones by name
 * against hips. PickElement groups the parts into GoList, records shader names in SkinMeshName and
 * hides each source renderer. ReBuildBody then reads both lists and builds one child object per
 * shader name, and CombineMesh runs the two steps in that order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class SkinnedMeshCombine : MonoBehaviour {
    public GameObject Role;
    /// <summary>
    /// Receives each GameObject that ReBuildBody creates, one for each shader name.
    /// </summary>
    public List<GameObject> Material_Role;

    /// <summary>
    /// Holds every active Transform under BonesRoot, BonesRoot itself included, as filled by
    /// LoadHip; PickElement looks up bones here by name.
    /// </summary>
    public Transform[] hips;

    public GameObject BonesRoot;

    public RolePartsManager source;

    /// <summary>
    /// Keeps the distinct shader names in the order they are first seen, and ReBuildBody builds one
    /// combined object for each name.
    /// </summary>
    public List<string> SkinMeshName = new List<string>();

    /// <summary>
    /// Holds one CombineInfo per shader name, which collects the mesh instances, UVs, textures and
    /// bones for that group.
    /// </summary>
    public List<CombineInfo> GoList = new List<CombineInfo>();


    [ContextMenu("Load")]
    public void LoadHip() {
        // Inactive children are left out here, so bones that sit under inactive transforms cannot
        // be matched later.
        hips = BonesRoot.GetComponentsInChildren<Transform>();
    }

    [ContextMenu("combine")]
    public void CombineMesh() {
        PickElement();
        ReBuildBody();
    }

    public void PickElement() {
        SkinnedMeshRenderer[] models = Role.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach ( SkinnedMeshRenderer smr in models ) {
            // Only renderers whose name matches a part in source.Parts are combined; any other
            // renderer stays as it is and remains visible.
            var tempSmr = source.Parts.Where( (e) => { return e.name == smr.name; } ).FirstOrDefault();
            if ( tempSmr == null ) {
                continue;
            }
            if ( smr.sharedMesh == null ) {
                // A renderer that has no mesh is hidden and adds nothing to any group.
                smr.gameObject.active = false;
                continue;
            }

            CombineInfo c = null;
            string key_name = smr.sharedMaterial.shader.name;

            // Parts are grouped by the name of their material's shader, and a new group is created
            // when none exists yet for that name.
            if ( GoList.Where( ( e ) => { return e.ShaderName == key_name; } ).Count() == 1 ) {
                c = GoList.Where( ( e ) => { return e.ShaderName == key_name; } ).First();
            } else {
                c = new CombineInfo();
                c.ShaderName = key_name;
                GoList.Add( c );
            }

            // Each submesh becomes its own CombineInstance, and ReBuildBody later merges all of
            // them into a single submesh.
            for ( int sub = 0; sub < smr.sharedMesh.subMeshCount; sub++ ) {
                CombineInstance combine = new CombineInstance();
                combine.mesh = smr.sharedMesh;
                combine.subMeshIndex = sub;
                c.CombineList.Add( combine );
            }

            // UVList and m_IsHaveMainTex get one entry per part in the same order, and the UV
            // remap walks both together.
            // Each submesh entry carries the full vertex set, so the part's UVs repeat once per
            // submesh.
            Vector2[] partUv = smr.sharedMesh.uv;
            // For example, a mesh with 100 vertices and 2 submeshes yields 200 UVs here, copied at
            // offsets 0 and 100.
            Vector2[] repeatedUv = new Vector2[partUv.Length * smr.sharedMesh.subMeshCount];
            for ( int sub = 0; sub < smr.sharedMesh.subMeshCount; sub++ ) {
                Array.Copy( partUv, 0, repeatedUv, sub * partUv.Length, partUv.Length );
            }
            c.UVList.Add( repeatedUv );
            // The running total in m_uvCount sets the length of the UV array that ReBuildBody
            // builds for this group.
            c.m_uvCount += repeatedUv.Length;

            if ( !SkinMeshName.Contains( key_name ) ) {
                SkinMeshName.Add( key_name );
            }

            // Only textured parts add an entry to MainTex, and their texture sizes add to the
            // atlas width and height; the flag records this so the UV remap can tell textured
            // parts from untextured ones.
            if ( smr.sharedMaterial.mainTexture != null ) {
                c.MainTex.Add( smr.GetComponent<Renderer>().sharedMaterial.mainTexture as Texture2D );
                c.m_width += smr.GetComponent<Renderer>().sharedMaterial.mainTexture.width;
                c.m_height += smr.GetComponent<Renderer>().sharedMaterial.mainTexture.height;
                c.m_IsHaveMainTex.Add( true );
            }
            else {
                c.m_IsHaveMainTex.Add( false );
            }

            var temp = source.Parts.Where( ( e ) => { return e.name == smr.name; } ).FirstOrDefault();
            // Bones come from the first SkinnedMeshRenderer of the matching source part, inactive
            // ones included, and each is replaced by the transform of the same name in hips; a
            // bone name with no match in hips adds nothing.
            SkinnedMeshRenderer tempS = temp.GetComponentsInChildren<SkinnedMeshRenderer>(true)[0];

            foreach ( Transform s in tempS.bones ) {
                foreach ( Transform b in hips ) {
                    if ( b.name != s.name ) {
                        continue;
                    }
                        c.m_boneList.Add( b );
                        break;
                    }
            }
            
            // The original renderer is hidden once its data has been copied, so only the combined
            // mesh is shown.
            smr.gameObject.active = false;
            c.m_count++;
        }
    }
    public void ReBuildBody() {
        foreach ( string sn in SkinMeshName ) {
            CombineInfo c = GoList.Where( ( e ) => { return e.ShaderName == sn; } ).First();
            GameObject go = new GameObject();
            go.name = sn;
            go.transform.parent = this.transform;
            Material m = null;
            Material_Role.Add( go );
            m = new Material( sn );
            // The material gets its shader by looking up the group's shader name.
            m.shader = Shader.Find( c.ShaderName );

            SkinnedMeshRenderer c_combineCredits = go.gameObject.GetComponent<SkinnedMeshRenderer>();
            if ( ( !c_combineCredits ) )
                c_combineCredits = go.gameObject.AddComponent<SkinnedMeshRenderer>();

            c_combineCredits.sharedMesh = new Mesh();
            // The true argument merges every instance into one submesh, and the false argument
            // ignores the instances' transforms, so vertices keep their mesh-local positions.
            c_combineCredits.sharedMesh.CombineMeshes( c.CombineList.ToArray(),true,false );

            c_combineCredits.bones = c.m_boneList.ToArray();
            c_combineCredits.material = m;

            // The atlas size comes from the summed widths and heights, each rounded up by get2Pow.
            // PackTextures returns one rect per MainTex entry, in the same order, in 0 to 1 UV
            // space.
            Texture2D newA = new Texture2D( get2Pow( c.m_width ), get2Pow( c.m_height ) );

            Rect[] uv_Rect = newA.PackTextures( c.MainTex.ToArray(), 0 );
            Vector2[] uv = new Vector2[c.m_uvCount];
            int uv_index = 0;
            int main_index = 0;
            for ( int i = 0; i < c.UVList.Count; i++ ) {
                // main_index points into uv_Rect, which has entries only for textured parts.
                // Decrementing it here cancels the increment below, so an untextured part uses up
                // no rect and keeps its original UVs.
                if ( !c.m_IsHaveMainTex[i] ) {
                    main_index--;
                    foreach ( Vector2 v in c.UVList[i] ) {
                        uv[uv_index].x = v.x;
                        uv[uv_index].y = v.y;
                        uv_index++;
                    }
                }
                else {
                    foreach ( Vector2 v in c.UVList[i] ) {
                        // Each UV is mapped into the part's atlas rect; for example, with xMin
                        // 0.5, xMax 1 and v.x 0.2, the new x is 0.6.
                        uv[uv_index].x = Mathf.Lerp( uv_Rect[main_index].xMin, uv_Rect[main_index].xMax, v.x );
                        uv[uv_index].y = Mathf.Lerp( uv_Rect[main_index].yMin, uv_Rect[main_index].yMax, v.y );
                        uv_index++;
                    }
                }
                main_index++;
            }

            c_combineCredits.sharedMaterial.mainTexture = newA;
            c_combineCredits.sharedMesh.uv = uv;
        }
    }
    /// <summary>
    /// Returns the smallest power of two greater than into, capped at 1024 after ten doublings. For
    /// example, 600 gives 1024, 512 also gives 1024 because the test is strict, 0 gives 2, and 3000
    /// stops at 1024.
    /// </summary>
    public int get2Pow( int into ) {
        int num = 1;
        for ( int i = 0; i < 10; i++ ) {
            num *= 2;
            if ( num > into )
                break;
        }
        return num;
    }
}
