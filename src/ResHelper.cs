/*
 * Resource loader that the other scripts reach through Self, which the first instance to wake
 * sets. Most getters load from Resources on first use and cache the result by key, including null
 * results, so a missing asset is never retried. Flag and car getters cache the prefab but hand out
 * a new instance per call. Effects and UI prefabs are loaded fresh each time.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class ResHelper : MonoBehaviour {

    Transform mjMesh = null;
    Dictionary<byte, Mesh> dicMeshes = new Dictionary<byte, Mesh>();

    Dictionary<MjAni, AnimationClip> dicAniClip = new Dictionary<MjAni, AnimationClip>();

    Dictionary<MjColor, Material> dicMjMat = new Dictionary<MjColor, Material>();

    Dictionary<int, Object> dicFlgObj = new Dictionary<int, Object>();

    Dictionary<string, List<AudioClip>> AllSound = new Dictionary<string, List<AudioClip>>();

    Dictionary<string, Texture2D> dicHeadImg = new Dictionary<string, Texture2D>();

    Dictionary<int, Object> dicCarObj = new Dictionary<int, Object>();

    static ResHelper self = null;
    public static ResHelper Self
    {
        get
        {
            return self;
        }
    }

    void Awake()
    {
        if (self == null)
        {
            self = this;
        }
    }
    public Mesh GetMjMesh(byte val)
    {
        if (mjMesh == null)
        {
            // The mesh prefab is instantiated once, and its children supply one mesh per value.
            mjMesh = (Instantiate(Resources.Load("mjPrefabs/mjMeshes")) as GameObject).transform;
        }
        if (!dicMeshes.ContainsKey(val))
        {
            // Looks up the child named by the value in decimal, so 12 finds "12". A missing child
            // throws rather than caching null.
            dicMeshes.Add(val, mjMesh.FindChild(val.ToString()).GetComponent<MeshFilter>().mesh);
        }
        return dicMeshes[val];
    }

    public AnimationClip GetMjAni(MjAni val)
    {
        if (!dicAniClip.ContainsKey(val))
        {
            dicAniClip.Add(val, Resources.Load("Animations/" + val.ToString()) as AnimationClip);
        }
        return dicAniClip[val];
    }

    public Material GetMjMaterial(MjColor col)
    {
        if (!dicMjMat.ContainsKey(col))
        {
            dicMjMat.Add(col,Resources.Load("mjMaterial/" + col.ToString()) as Material);
        }
        return dicMjMat[col];
    }

    public GameObject GetMjFlg(int flg)
    {
        if (!dicFlgObj.ContainsKey(flg))
        {
            dicFlgObj.Add(flg, Resources.Load("mjPrefabs/flg" + flg ));
        }

        if (dicFlgObj[flg]!=null)
        {
            // Returns a new copy each call, so callers own the instance. A missing prefab returns
            // null.
            return Instantiate(dicFlgObj[flg]) as GameObject;
        }
        return null;
    }

    public GameObject GetEffect(EffectNameIndex idx)
    {
        Object obj =Resources.Load("mjPrefabs/eff_" + idx.ToString());

        if (obj!=null)
        {
            return Instantiate(obj) as GameObject;
        }
        return null;
    }

    public T LoadUIFrm<T>(string name) where T : Component
    {
        Object obj = Resources.Load("UIPrefabs/" + name);

        if (obj != null)
        {
            GameObject go = Instantiate(obj) as GameObject;
            return go.GetComponent<T>();
        }
        // Returns null when the prefab is missing.
        return default(T);
    }

    /// <summary>
    /// Tries the exact name first. If that fails, it tries name_1, name_2 and name_3, stopping at
    /// the first gap. The list is cached even when empty.
    /// </summary>
    public AudioClip LoadSound(string name)
    {
        if (!AllSound.ContainsKey(name))
        {
            List<AudioClip> cLlips = new List<AudioClip>();

            AudioClip clip = null;
            clip = Resources.Load("Sound/" + name) as AudioClip;
            if (clip != null)
            {
                cLlips.Add(clip);
            }
            else
            {
                for (int i = 1; i < 4; ++i)
                {
                    clip = Resources.Load("Sound/" + name + "_" + i) as AudioClip;
                    if (clip != null)
                    {
                        cLlips.Add(clip);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            AllSound.Add(name, cLlips);
        }

        int cnt = AllSound[name].Count;
        if (cnt == 1 )
        {
            return AllSound[name][0];
        }
        else if (cnt > 1)
        {
            // The integer Random.Range excludes its upper bound. With name_1 and name_2 present,
            // cnt is 2 and the index is 0 or 1.
            return AllSound[name][Random.Range(0, cnt)];
        }
        return null;
    }


    public Texture2D GetHeadImg(string head)
    {
        if (!dicHeadImg.ContainsKey(head))
        {
            dicHeadImg.Add(head, Resources.Load("headImg/" + head) as Texture2D);
        }
        return dicHeadImg[head];
    }
    public GameObject GetCarObj(int car)
    {
        GameObject go = null;
        if (!dicCarObj.ContainsKey(car))
        {
            // For example, car 3 loads "Car/3_1".
            dicCarObj.Add(car, Resources.Load(string.Format("Car/{0}_1",car)));
        }

        if (dicCarObj[car] != null)
        {
            go = Instantiate(dicCarObj[car]) as GameObject;
            // Instances come back inactive, leaving activation to the caller.
            go.SetActive(false);
        }
        return go;
    }

}
