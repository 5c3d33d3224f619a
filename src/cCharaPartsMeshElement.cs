/*
 * Turns a SkinnedMeshRenderer into a plain element that holds a copied mesh and a base material
 * name for each submesh. Duplicate copies the mesh again but shares the array of names.
 */
using UnityEngine;

public class cCharaPartsMeshElement : MonoBehaviour
{
	public static oCharaPartsMeshElement CreateFromSMR(SkinnedMeshRenderer _smr)
	{
		oCharaPartsMeshElement ret=new oCharaPartsMeshElement();
		ret._name=_smr.gameObject.name;
		ret._skinnedMesh=Object.Instantiate(_smr.sharedMesh) as Mesh;
		ret._indexOrderedMaterials=new string[ret._skinnedMesh.subMeshCount];
		string[] tmp;
		for(int i=0,iS=ret._skinnedMesh.subMeshCount;i<iS;i++){
			// The loop assumes sharedMaterials has at least subMeshCount entries. The name is cut
			// at the first '_' and then at the first '(', so "Skin_A" gives "Skin" and "Skin
			// (Instance)" gives "Skin " with its trailing space kept.
			tmp=_smr.sharedMaterials[i].name.Split(new char[]{'_'});
			ret._indexOrderedMaterials[i]=tmp[0].Split(new char[]{'('})[0];
		}
		return ret;
	}
	
	public static oCharaPartsMeshElement Duplicate(oCharaPartsMeshElement cpe0)
	{
		oCharaPartsMeshElement cpe=new oCharaPartsMeshElement();
		cpe._name=cpe0._name;
		cpe._skinnedMesh=Object.Instantiate(cpe0._skinnedMesh) as Mesh;
		cpe._indexOrderedMaterials=cpe0._indexOrderedMaterials;
		return cpe;
	}
}
