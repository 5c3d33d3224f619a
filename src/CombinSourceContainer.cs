/*
 * Captures what a mesh merge needs from one skinned renderer: its shared mesh, which of its
 * submeshes to merge, and its bone and material names listed in the renderer's own index order.
 * The combiner then matches bones and materials by these names, not by object reference, so the
 * container only has to carry strings and the mesh.
 */
using System;
using UnityEngine;

public class CombinSourceContainer
{
	public Mesh skinnedMesh;

	//マージ対象になるサブメッシュ番号リストだが、nullならば全て対象。
	//※スキニングメッシュ内のサブメッシュ番号と一致すること。
	public int[] subMeshList;

	//ボーンはインデックス順
	public string[] indexOrderedBoneNames;

	public string[] indexOrderedMaterialNames;

	//参照で直接検索しても良いが、アセットによって管理方法の違いがあった際に混在しそう。。。
	//という勝手な処理を避けるため、直接管理の方法を想定していない形でゆく。

	public CombinSourceContainer() { }

	public CombinSourceContainer(SkinnedMeshRenderer _smr)
	{
		FromSkinnedMeshRender( _smr );
	}

	public void FromSkinnedMeshRender(SkinnedMeshRenderer _smr)
	{
		Debug.Log( "CombinSourceContainer with template SMR:" + _smr.name + "..." );

		// An empty index list is stored as null, so a container filled from a renderer offers
		// every submesh of its mesh for merging.
		SetMeshAndSubMeshIndexes( _smr.sharedMesh, new int[0] );
		SetBoneNamesFromBones( _smr.bones );
		SetMaterialNamesFromMaterials( _smr.sharedMaterials );

		Debug.Log( "...Stored" );
	}

	public void SetMeshAndSubMeshIndexes(Mesh _skinned_mesh, params int[] _submesh_idxs)
	{
		this.skinnedMesh = _skinned_mesh;
		this.subMeshList = (_submesh_idxs == null) || (_submesh_idxs.Length <= 0) ? null : _submesh_idxs;
	}
	public void SetBoneNamesFromBones(Transform[] _bones)
	{
		int sz = _bones.Length;
		string[] bone_names = new string[sz];
		for ( int i = 0; i < sz; i++ ) {
			bone_names[i] = _bones[i].name;
		}
		this.indexOrderedBoneNames = bone_names;
	}
	public void SetMaterialNamesFromMaterials(Material[] _mtrls)
	{
		int sz = _mtrls.Length;
		string[] mtrl_names = new string[sz];
		for ( int i = 0; i < sz; i++ ) {
			// Only the text before the first underscore is kept, so "Body_01" is stored as "Body";
			// a null material leaves a null entry, which keeps later names at their original
			// indices.
			if (_mtrls[i] != null)//アトラスの可能性高しだが、nullだったら飛ばしても。。。
				mtrl_names[i] = _mtrls[i].name.Split( '_' )[0];
		}
		this.indexOrderedMaterialNames = mtrl_names;
	}
}
