/*
 * Builds an oCharaPartsMeshContainer from a prefab. It clones the prefab, turns each
 * SkinnedMeshRenderer into an element, and takes the bone order and root bone from the first
 * renderer before it destroys the clone. AppendForCombinSourceContainerList then makes one
 * CombinSourceContainer per element, and Duplicate copies a container together with its element
 * meshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class cCharaPartsMeshContainer
{
	public static oCharaPartsMeshContainer StoreFromGO(GameObject _go)
	{
		oCharaPartsMeshContainer ret=ScriptableObject.CreateInstance<oCharaPartsMeshContainer>();
		
		// The work is done on a clone so the source prefab is never renamed. Each of the three
		// returns below destroys the clone first.
		GameObject go=Object.Instantiate(_go) as GameObject;
		go.name="__temp__";
		SkinnedMeshRenderer[] smr_list=go.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		SkinnedMeshRenderer s_smr=null;
		
		List<oCharaPartsMeshElement> elements=new List<oCharaPartsMeshElement>();
		oCharaPartsMeshElement element;
		foreach(SkinnedMeshRenderer smr in smr_list){
			element=cCharaPartsMeshElement.CreateFromSMR(smr);
			elements.Add(element);
			// Only the first renderer found sets the bones, so every element is assumed to share
			// its skeleton.
			if(s_smr==null){
				s_smr=smr;
			}
		}
		if(elements.Count==0){
			Debug.LogError("スキンメッシュが含まれていません！！ [Object]"+_go.name);
			Object.DestroyImmediate(go);
			return null;
		}
		ret._meshElements=elements.ToArray();
		if(s_smr.rootBone==null){
			Debug.LogError("ルートボーンが見つかりません！！ [Object]"+_go.name);
			Object.DestroyImmediate(go);
			return null;
		}
		// Stores the source prefab's Transform that matches the clone's root bone, since the clone
		// is destroyed below.
		ret._boneHierarchyObjects=FindSourceCounterpart(go.transform,s_smr.rootBone,_go.transform);
		ret._indexOrderedBoneNames=new string[s_smr.bones.Length];
		for(int i=0,iS=s_smr.bones.Length;i<iS;i++){
			ret._indexOrderedBoneNames[i]=s_smr.bones[i].name;
		}
		Object.DestroyImmediate(go);
		return ret;
	}
	
	/// <summary>
	/// Walks up from target to cloneRoot and builds a relative path, which excludes cloneRoot
	/// itself. For example, Hips under Root under the clone gives "Root/Hips", which is then
	/// resolved under sourceRoot. If target is cloneRoot the path stays empty and sourceRoot is
	/// returned, and if target lies outside the clone the walk reaches null and target comes back
	/// unchanged.
	/// </summary>
	private static Transform FindSourceCounterpart(Transform cloneRoot,Transform target,Transform sourceRoot)
	{
		string path="";
		Transform t=target;
		while(t!=null && t!=cloneRoot){
			path=(path.Length==0)?t.name:t.name+"/"+path;
			t=t.parent;
		}
		if(t==null){
			return target;
		}
		return (path.Length==0)?sourceRoot:sourceRoot.Find(path);
	}
	
	public static void AppendForCombinSourceContainerList(
		oCharaPartsMeshContainer cpm,
		List<CombinSourceContainer> csc_list)
	{
		CombinSourceContainer csc;
		foreach(oCharaPartsMeshElement element in cpm._meshElements){
			csc=new CombinSourceContainer();
			csc.SetMeshAndSubMeshIndexes(element._skinnedMesh,new int[]{});
			// Every element gets the same bone-name array reference, not a copy of it.
			csc.indexOrderedBoneNames=cpm._indexOrderedBoneNames;
			csc.indexOrderedMaterialNames=element._indexOrderedMaterials;
			csc_list.Add(csc);
		}
	}
	
	public static oCharaPartsMeshContainer Duplicate(oCharaPartsMeshContainer cpm0)
	{
		oCharaPartsMeshContainer cpm=Object.Instantiate(cpm0) as oCharaPartsMeshContainer;
		int iS=cpm._meshElements.Length;
		// The copied element array is replaced so that each element can be duplicated with its own
		// mesh clone.
		cpm._meshElements=new oCharaPartsMeshElement[iS];
		for(int i=0;i<iS;i++){
			cpm._meshElements[i]=cCharaPartsMeshElement.Duplicate(cpm0._meshElements[i]);
		}
		return cpm;
	}
}
