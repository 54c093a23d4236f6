using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Range trigger that passes enemies and obstacles entering or leaving range to the sibling gun.
/// </summary>
public class TowerTrigger : MonoBehaviour {
    float shotTime;
    Gun grns;
    List<Transform> undealList = new List<Transform>();
    void Start() {
        grns = transform.parent.Find("gun").GetComponent<Gun>();
        // Targets that entered before Start found the gun are queued and handed over here.
        if (undealList.Count > 0) {
            foreach (Transform trans in undealList) {
                grns.addTransform(trans, trans != null && trans.gameObject.tag == "boss");
            }
            undealList.Clear();
        }
    }
    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "monster" || other.gameObject.tag == "boss") {
            if (grns != null) {
                // The second argument marks whether the target is a boss.
                if (other.gameObject.tag == "monster") {
                    grns.addTransform(other.transform, false);
                } else {
                    grns.addTransform(other.transform, true);
                }
            } else {
                undealList.Add(other.transform);
            }
        } else if(other.gameObject.tag=="block"){
            if (grns != null) {
                grns.addTransform(other.transform, false);
            } else {
                undealList.Add(other.transform);
            }
        }
    }
    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.tag == "monster" || other.gameObject.tag == "block") {
            // Exit assumes Start has already found the gun.
            grns.removeTransform(other.transform, false);
        } else if (other.gameObject.tag == "boss") {
            grns.removeTransform(other.transform, true);
        }
    }
}
