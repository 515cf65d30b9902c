/*
 * Dresses a skinned character by cloning part meshes from a RolePartsManager onto this object and
 * binding them to the bones that Load gathers into hips. ChangePart does the core work.
 * ChangeParts, ChangeRobotClothes, DirChange and ClearCurrentCloth turn "part_item" strings into
 * ChangePart calls, choose the body mesh from the coat number and reapply the body material.
 * HandleRels reads the Role records with UID 0 and 1 through reflection over Role's properties,
 * clears worn items whose relation tokens overlap the new one, then saves both records.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Reflection;
using System;
using ActiveStore;


public class AvatarManager : MonoBehaviour {
    #region 变量

    /// <summary>
    /// Candidate bones for every cloned part, matched by name. Load fills this, so it must run
    /// before ChangePart.
    /// </summary>
    public Transform[] hips;
    public GameObject BonesRoot;
    public RolePartsManager source;
    /// <summary>
    /// Part objects currently worn. ChangePart finds an entry by a substring of the part name and
    /// replaces or removes only the first match.
    /// </summary>
    public List<GameObject> Current;

    private bool flag = false;
    /// <summary>
    /// Item suffix for the body material on the Role-driven path (ChangeParts). bodyMat2 does the
    /// same job for ChangeRobotClothes, DirChange and ClearCurrentCloth.
    /// </summary>
    private string bodyMat = "00";
    private string bodyMat2 = "00";
    public int MyLayer;
    #endregion

    #region 方法

    public void ChangePart(string part, string item)
    {
        // Names are tested by substring, so part "head" matches an object named "head_03". Null or
        // destroyed entries fail Unity's truthiness check and are skipped.
        bool hasPart = this.Current.Where(e => e && e.name.Contains(part)).Count() > 0;
        var go = source.SearchPart(part + "_" + item);
        SkinnedMeshRenderer smr = null;
        if (go)
        {
            // Only the first SkinnedMeshRenderer of the template is copied, and inactive ones
            // count.
            smr = go.GetComponentsInChildren<SkinnedMeshRenderer>(true)[0];
        }
        else
        {
            smr = null;
        }
        if (smr)
        {
            var mObj = new GameObject(part + "_" + item);
            mObj.AddComponent<SkinnedMeshRenderer>().updateWhenOffscreen = true;
            mObj.transform.parent = this.transform;
            mObj.transform.localPosition = Vector3.zero;
            mObj.transform.localEulerAngles = Vector3.zero;
            mObj.transform.localScale = new Vector3(1, 1, 1);
            mObj.layer = this.MyLayer;
            List<Transform> bones = new List<Transform>();
            // Each template bone is replaced by the first transform in hips with the same name. A
            // name with no match is dropped, so the array lines up with the mesh's bone indices
            // only when every name is found in hips.
            foreach (var bone1 in smr.bones)
            {
                foreach (var bone2 in this.hips)
                {
                    if (bone2.name != bone1.name)
                        continue;
                    bones.Add(bone2);
                    break;
                }
            }
            mObj.GetComponent<SkinnedMeshRenderer>().bones = bones.ToArray();
            mObj.GetComponent<SkinnedMeshRenderer>().sharedMaterial = smr.sharedMaterial;
            mObj.GetComponent<SkinnedMeshRenderer>().sharedMesh = smr.sharedMesh;
            // The new object takes the old one's slot, so Current keeps its order.
            if (hasPart)
            {
                var index = this.Current.IndexOf(this.Current.Where(e => e.name.Contains(part)).First());
                DestroyImmediate(this.Current[index]);
                this.Current[index] = mObj;
            }
            else
            {
                this.Current.Add(mObj);
            }
        }
        else
        {
            // There is no mesh for this part and item (callers use item "00" as the reset value).
            // Any existing part is destroyed and the list is compacted to remove the emptied slot.
            if (hasPart)
            {
                var index = this.Current.IndexOf(this.Current.Where(e => e.name.Contains(part)).First());
                DestroyImmediate(this.Current[index]);
                this.Current[index] = null;
                this.Current = this.Current.Where(e => e).ToList();
            }
        }
    }

    [ContextMenu("Load")]
    public void Load()
    {
        // The result holds BonesRoot's own transform as well as all its descendants. The
        // context-menu entry lets this run from the editor.
        hips = BonesRoot.GetComponentsInChildren<Transform>();
    }

    void Start()
    {
    }

    public void ChangeParts(int id = 0)
    {
        // id defaults to 0, and the Role whose UID matches is applied.
        var role = ASModel<Role>.Repository.Where(e => e.UID == id).FirstOrDefault();
        ChangeParts(role);
    }

    public void ChangeParts(Role r)
    {
        // Every property except UID should hold a "part_item" string such as "coat_31". Null
        // properties are skipped.
        PropertyInfo[] properties = r.GetType().GetProperties();
        foreach (var pro in properties)
        {
            if (pro.Name == "UID")
            {
                continue;
            }
            if (pro.GetValue(r, null) != null)
            {
                string s = pro.GetValue(r, null).ToString();
                string[] sa = s.Split('_');
                ChangePart(sa[0], sa[1]);
                // A coat number above 30 switches the body mesh: coat_31 gives body_01 and coat_12
                // gives body_00. The body material is reapplied because the new body object starts
                // with the template's shared material.
                if (sa[0] == "coat")
                {
                    if (int.Parse(sa[1]) > 30)
                    {
                        ChangePart("body", "01");
                        ChangeMaterials(bodyMat);
                    }
                    else
                    {
                        ChangePart("body", "00");
                        ChangeMaterials(bodyMat);
                    }
                }
                // The head item also names the body material. A head processed after the coat
                // overrides the material set there, and a coat processed later reuses the stored
                // value.
                if (sa[0] == "head")
                {
                    ChangeMaterials(sa[1]);
                    bodyMat = sa[1];
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the two comma lists share any token, e.g. "1,3" and "3,5". Two empty
    /// strings each split into one empty token, so they also count as intersecting.
    /// </summary>
    bool isIntersect(string rel1,string rel2)
    {
        string[] rel1List = rel1.Split(',');
        string[] rel2List = rel2.Split(',');
        for(int i=0;i< rel1List.Length; i++)
        {
            for(int j = 0; j < rel2List.Length; j++)
            {
                if(rel1List[i] == rel2List[j])
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void ChangeMaterials(string item)
    {
        // Finds the first descendant whose name contains "body_", inactive ones included. It then
        // assigns the source material named "body_" + item, or null when no material has that
        // name.
        var body = this.gameObject.GetComponentsInChildren<Transform>(true).Where(e => e.name.Contains("body_")).First().GetComponent<SkinnedMeshRenderer>();
        body.material = source.Materials.Where(e => e.name == "body_" + item).FirstOrDefault();
    }


    /// <summary>
    /// 处理涉及关系
    /// </summary>
    /// <param name="id">换成的id</param>
    /// <param name="self">是否是自己换的</param>
    public void HandleRels(string id, int self)
    {
        // Role UID 0 holds the chosen item id for each part, and Role UID 1 holds the self value
        // beside it. Both are written and saved together.
        var reqs = ASModel<Role>.Repository;
        Role r = reqs.Where(e => e.UID == 0).FirstOrDefault();
        Role r2 = reqs.Where(e => e.UID == 1).FirstOrDefault();
        var t = typeof(Role);
        PropertyInfo pi = t.GetProperty(id.Split('_')[0]);
        // Resetting a part to "_00" skips the relation check entirely.
        if (id.EndsWith("_00"))
        {
            pi.SetValue(r, id, null);
            pi.SetValue(r2, self.ToString(), null);
            r.Save();
            r2.Save();
            return;
        }

        var curr_info = StaticStore<ItemInfo>.Load().Infos.Where(x => x.name == id).First();
        string curr_rel = curr_info.relation;
        var pis = t.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

        // Each worn item whose relation shares a token with the new item's relation is reset to
        // "part_00", with "0" written into the second record. Example: choosing an item with
        // relation "2,4" while pants hold an item with relation "4" resets pants to "pants_00".
        // The loop also visits the property being changed, which is overwritten with id
        // afterwards.
        pis.ToList().ForEach(e =>
        {
            if (e.Name == "UID")
            {
                return;
            }
            string rolePartId = e.GetValue(r, null) as string;
            if (rolePartId.EndsWith("_00"))
            {
                return;
            }
            var item_info = StaticStore<ItemInfo>.Load().Infos.Where(x => x.name == rolePartId).First();
            string item_rel = item_info.relation;
            if (isIntersect(curr_rel, item_rel))
            {
                e.SetValue(r, rolePartId.Split('_')[0] + "_00", null);
                e.SetValue(r2, "0", null);
            }
        });

        pi.SetValue(r, id, null);
        pi.SetValue(r2, self.ToString(), null);
        r.Save();
        r2.Save();
    }


    /// <summary>
    /// 机器人换装
    /// </summary>
    /// <param name="rob"></param>
    public void ChangeRobotClothes(List<ItemInfoPart> rob)
    {
        string conflict = string.Empty;
        List<string> vaildParts = new List<string>();
        // Greedy pass in list order: a part is kept only if none of its relation tokens belongs to
        // an already kept part. Example: relations "1,2", then "2", then "5" keep the first and
        // the third.
        for (var i = 0; i < rob.Count; i++)
        {
            bool flag = false;
            var currRel = rob[i].relation.Split(',');
            for (var j = 0; j < currRel.Length; j++)
            {
                // Whole tokens are compared, so the token "1" does not match "11"; empty tokens never match.
                if (currRel[j] != string.Empty && conflict.Split(',').Contains(currRel[j]))
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                // conflict starts empty and each kept relation is appended after a comma, so it
                // always begins with an empty token.
                conflict += "," + rob[i].relation;
                vaildParts.Add(rob[i].name);
            }
        }
        for (var ii = 0; ii < vaildParts.Count; ii++)
        {
            string[] sa = vaildParts[ii].Split('_');
            ChangePart(sa[0], sa[1]);
            if (sa[0] == "coat")
            {
                if (int.Parse(sa[1]) > 30)
                {
                    ChangePart("body", "01");
                }
                else
                {
                    ChangePart("body", "00");
                }
            }
            if (sa[0] == "head")
            {
                // The head part is applied a second time here. Its item becomes the body material,
                // which is applied once after the loop.
                ChangePart("head", sa[1]);
                bodyMat2 = sa[1];
            }
        }
        ChangeMaterials(bodyMat2);
    }

    public void ClearCurrentCloth()
    {
        bodyMat2 = "00";
        PropertyInfo[] infoList = typeof(Role).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
        for (int ii = 0; ii < infoList.Length; ii++)
        {
            // Reaching the UID property ends the loop, so only the Role properties listed before
            // it are reset to "00".
            if (infoList[ii].Name == "UID")
            {
                break;
            }
            if (infoList[ii].Name == "head")
            {
                ChangeMaterials("00");
            }
            ChangePart(infoList[ii].Name, "00");
        }
    }

    public void DirChange(string part, string item)
    {
        ChangePart(part, item);
        if (part == "coat")
        {
            // item must parse as an integer when part is "coat". The threshold of 30 picks body_01
            // or body_00, as in ChangeParts.
            if (int.Parse(item) > 30)
            {
                ChangePart("body", "01");
                ChangeMaterials(bodyMat2);
            }
            else
            {
                ChangePart("body", "00");
                ChangeMaterials(bodyMat2);
            }
        }
        if (part == "head")
        {
            ChangeMaterials(item);
            bodyMat2 = item;
        }
    }

    
    #endregion
}
