/*
 * Wraps one block's root object with its index and length. At construction it gathers the
 * materials of the root's child named "Block" into mMaterialDic, keyed by material name, for later
 * lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Melnolix
{
    /// <summary>
    /// Block.
    /// </summary>
    public class Block
    {
        private int id;//block索引
        private int length;//block长度
        private GameObject mRoot;//block父节点

        private List<GameObject> mAnimList = new List<GameObject>();//block动画
        private List<Material> mListMaterial = new List<Material>();
        public Dictionary<string, Material> mMaterialDic = new Dictionary<string, Material>();


        /// <summary>
        /// Init runs from the constructor, so the root must already have that child when the Block
        /// is created.
        /// </summary>
        public Block(GameObject go, int len, int index)
        {
            mRoot = go;
            id = index;
            length = len;
            Init();
        }

        /// <summary>
        /// block材质收集
        /// </summary>
        public void MaterialCollect()
        {
            GameObject go = Utility.Control("Block", mRoot);
            MeshRenderer mr = go.GetComponent<MeshRenderer>();
            int count = mr.materials.Length;
            for (int i = 0; i < count; ++i)
            {
                // Renderer.materials returns per-renderer instances; materials that share a name
                // overwrite earlier entries, so the dictionary keeps the last one.
                this.mMaterialDic[mr.materials[i].name] = mr.materials[i];
            }
        }

        /// <summary>
        /// 初始化block
        /// </summary>
        /// 
        public void Init()
        {
            MaterialCollect();
        }

        /// <summary>
        /// 改变block纹理
        /// </summary>
        public void ChangeTexture()
        {
        }

        /// <summary>
        /// 改变block颜色
        /// </summary>
        public void ChangeMainColor()
        {
        }

        public int GetLength()
        {
            return length;
        }

        public int GetID()
        {
            return id;
        }

        public void DeInit()
        {
        }
    }
}
