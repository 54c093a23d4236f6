/*
 * Holds a random tower's y, x grid position (setxy takes y first); delet reports it to user input,
 * then destroys itself.
 */
using System;
using UnityEngine;

public class TowerRandom : MonoBehaviour {
    int x, y;
    public void setxy(int y,int x) {
        this.x = x;
        this.y = y;
    }

    public void delet() {
        Runtime.getInstance().getUserInput().setRandomTower(y, x);        
        UnityEngine.Object.Destroy(gameObject);

    }

	
}
