/*
 * Serializable data for one character part: a parts ID, named meshes with material names in index
 * order, bone names in index order, and a bone hierarchy transform.
 */
using System;
using UnityEngine;

/// <summary>
/// キャラクターパーツメッシュデータの個別要素
/// </summary>
[Serializable]
public class oCharaPartsMeshElement
{
	public string _name;
	public Mesh _skinnedMesh;

	public string[] _indexOrderedMaterials;
}

/// <summary>
/// キャラクターパーツメッシュ
/// </summary>
public class oCharaPartsMeshContainer : ScriptableObject
{
	public int _partsID;
	public oCharaPartsMeshElement[] _meshElements;

	public string[] _indexOrderedBoneNames;
	public Transform _boneHierarchyObjects;
}
