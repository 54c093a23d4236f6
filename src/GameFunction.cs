/*
 * Static helpers for timestamped logging, reparenting transforms, mapping a standard-space point
 * to a grid cell, and deciding whether input is accepted.
 */
using UnityEngine;

public class GameFunction {
	public GameFunction(){}
	public static int TEST=1;
	public static void log(object c){
		Debug.Log (c+"        <"+System.DateTime.Now+">");
	}
	public static void addToParent(Transform p,Transform c){
		c.parent=p;
	}
	/// <summary>
	/// Truncates the point to ints and scans every cell rectangle, returning {row, column} for the
	/// first one that contains it, or null when the point lies off the grid.
	/// </summary>
	public static int[] getCurrentCell(float x1,float y1){
		int x=(int)x1;
		int y=(int)y1;
		for(int i=0;i<PubData.CCOL;i++){
			for(int j=0;j<PubData.CROW;j++){
                if (x >= PubData.INITX + PubData.CWIDTH*j && x < PubData.INITX + PubData.CWIDTH*(j+1) &&
                    y >= PubData.INITY + PubData.CHEIGHT*i && y < PubData.INITY + PubData.CHEIGHT*(i+1))
                {
                    return new int[] { i, j };
				}
			}
		}
		return null;
	}
	public static bool canPress(){
        if (!Current.countDown && !Current.popup && !Current.gameFinish)
        {
			return true;
        }else{
			return false;
        }
	}
	public static int convert(int y){
		return PubData.CCOL-1-y;
	}
	
}
