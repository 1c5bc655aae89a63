using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = System.Random;
using Math = System.Math;
using Array = System.Array;

[Serializable]
public class Organelle : MonoBehaviour
{
    public string hoverText;

    public string description;

    public int cellType;

    public int organelleIndex;

    public GameObject organelleObject;

    public GameObject meshObject;

    public virtual void Main()
    {
    }
}
