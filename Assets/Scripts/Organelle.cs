/*
 * Data holder for one organelle: hover label, description, cell type and table index.
 */
using System;
using UnityEngine;

[Serializable]
public class Organelle : MonoBehaviour
{
    public string hoverText;

    public string description;

    public int cellType;

    public int organelleIndex;

    public GameObject organelleObject;

    public GameObject meshObject;
}
