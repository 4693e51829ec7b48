/*
 * Singleton registry of 2D colliders kept in two parallel lists: the colliders and the names they
 * had when added. Index i in one list always matches index i in the other. setData replaces the
 * whole set, lookups match against the stored names, and removal by name deletes the first exact
 * match. getColliderIndex parses the number after a name's first underscore.
 */
using mygame;
using UnityEngine;
using System.Collections.Generic;

public class CollisionManager : SingleTon<CollisionManager> {
    private List<Collider2D> colliderList;
    private List<string> names;

    public CollisionManager() {
        colliderList = new List<Collider2D>();
        names = new List<string>();
    }

    public List<Collider2D> list {
        get {
            return colliderList;
        }
    }

    /// <summary>
    /// 清空碰撞体
    /// </summary>
    public void resetData() {
        colliderList.Clear();
        names.Clear();
    }


    /// <summary>
    /// 获取碰撞体
    /// </summary>
    /// <param name="cols"></param>
    public void setData(Collider2D[] cols = null) {
        // Any previous set is dropped first, so calling with null or an empty array leaves the
        // registry empty.
        resetData();
        if (cols != null && cols.Length > 0) {
            foreach (var item in cols) {
                colliderList.Add(item);
                // The name is captured now, so lookups use it even if the collider is renamed
                // later.
                names.Add(item.name);
            }
        }
    }

    /// <summary>
    /// 根据碰撞体名得到碰撞体信息
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Collider2D[] getCollidersByName(string name) {
        List<Collider2D> list = new List<Collider2D>();
        if (colliderList != null && colliderList.Count > 0) {
            for (int i = 0; i < colliderList.Count; i++) {
                string n = names[i];
                // Matching is by substring, so "wall" finds both "wall_1" and "bigwall". With no
                // colliders stored the method returns null, not an empty array.
                if (n.Contains(name)) {
                    list.Add(colliderList[i]);
                }
            }

            return list.ToArray();
        }

        return null;
    }

    /// <summary>
    /// 根据碰撞体名称移除碰撞体
    /// </summary>
    /// <param name="name"></param>
    public void removeCollider(string name) {
        bool isFinded = false;
        for (int i = 0; i < colliderList.Count; i++) {
            string n = names[i];
            if (n == name) {
                // Remove drops the first equal string, which is index i because the loop stops at
                // the first match, so both lists stay aligned.
                names.Remove(name);
                colliderList.Remove(colliderList[i]);
                isFinded = true;
                break;
            }
        }

        if (!isFinded) {
            Debug.LogWarning("未找到对应Collider2D");
        }
    }
    /// <summary>
    /// 根据碰撞体移除碰撞体
    /// </summary>
    /// <param name="collider"></param>
    public void removeCollider(Collider2D collider) {
        // The lookup uses the collider's current name, which must equal the name stored by
        // setData.
        removeCollider(collider.name);
    }

    /// <summary>
    /// 获取碰撞体的下标
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public int getColliderIndex(string name) {
        // For "door_12", IndexOf gives 4, Substring(5) gives "12", and the result is 12. With no
        // underscore, idx is −1 and the whole name is parsed. A non-numeric remainder makes
        // int.Parse throw.
        int idx = name.IndexOf("_");
        var ridx = name.Substring(idx + 1);

        return int.Parse(ridx);
    }

    /// <summary>
    /// 获取碰撞体的下标
    /// </summary>
    /// <param name="collider"></param>
    /// <returns></returns>
    public int getColliderIndex(Collider2D collider) {
        return getColliderIndex(collider.name);
    }
}
