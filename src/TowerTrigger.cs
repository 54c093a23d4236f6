/*
 * A range trigger that feeds targets into the sibling Gun. Monsters and blocks enter as normal
 * targets, bosses enter with the boss flag, and exits remove them the same way. Targets that enter
 * before Start has found the Gun are buffered and then flushed in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerTrigger : MonoBehaviour {
    float shotTime;
    Gun gun;
    List<Transform> undealList = new List<Transform>();
    void Start() {
        gun = transform.parent.Find("gun").GetComponent<Gun>();
        // The null check avoids reading the tag of a buffered object destroyed before Start; such
        // an entry is still passed on, without the boss flag.
        if (undealList.Count > 0) {
            foreach (Transform trans in undealList) {
                gun.addTransform(trans, trans != null && trans.gameObject.tag == "boss");
            }
            undealList.Clear();
        }
    }
    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "monster" || other.gameObject.tag == "boss") {
            if (gun != null) {
                if (other.gameObject.tag == "monster") {
                    gun.addTransform(other.transform, false);
                } else {
                    gun.addTransform(other.transform, true);
                }
            } else {
                undealList.Add(other.transform);
            }
        } else if(other.gameObject.tag=="block"){
            if (gun != null) {
                gun.addTransform(other.transform, false);
            } else {
                undealList.Add(other.transform);
            }
        }
    }
    /// <summary>
    /// Exit calls gun directly, so it depends on Start having already set it.
    /// </summary>
    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.tag == "monster" || other.gameObject.tag == "block") {
            gun.removeTransform(other.transform, false);
        } else if (other.gameObject.tag == "boss") {
            gun.removeTransform(other.transform, true);
        }
    }
}
