using UnityEngine;
using System;

public enum eMapDirection
{
    MAP_LEFT,
    MAP_RIGHT,
    MAP_UP,
    MAP_DOWN,
}


[Serializable]
public class MapInfo
{
    public eMapDirection mapType;
	//while moving , this alpha as mim
	public float minMapAlpha;
    // to denote the power
	public float alphaNice = 0.1f;
	public float alphaExcellent = 0.2f;
    //when current speed is maximum
    public float maxMapAlpha = 0.9f;

    public int speedNice = 110;
    public int speedExcellent = 200;
    public int minMapScrolSpeed = 100;
    public int maxMapScrolSpeed = 500;
}
