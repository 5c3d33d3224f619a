/*
 * Merges several skinned meshes into one mesh that uses one bone list. GenerateMergedBoneHierarchy
 * must run first. It clones a template skeleton, grafts copies of extra bones found under the
 * merge roots, and fills the name-to-index table and boneCount. GenerateCombinedMesh reads that
 * table and count. It concatenates vertex data from each CombinSourceContainer, rewrites bone
 * indices by bone name, merges bind poses and regroups submeshes into one per shared material
 * matched by name. Results land in the public result fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//キャラクターマージ処理の元になった、SkinnedMeshCombiner_After と呼ばれている「1スキンメッシュ毎のボーンマージ版」から
//必要な部分を抜き出したもの。

public sealed class CombineResultMappingInfo
{
	/// <summary>
	/// Index in the list passed to GenerateCombinedMesh; with cmbSubMeshIndex and the range below
	/// it locates one source submesh inside the combined mesh.
	/// </summary>
	public int meshIndexInCSCList;
	public int srcSubMeshIndex;
	public int cmbSubMeshIndex;

	/// <summary>
	/// Offset and length in the combined submesh's index array, counted in indices rather than
	/// triangles.
	/// </summary>
	public int triIndicesStart;
	public int triIndicesCount;

	public CombineResultMappingInfo(int _mesh_idx_in_csc_list, int _src_submesh_idx, int _cmb_submesh_idx, int _tri_start, int _tri_count)
	{
		meshIndexInCSCList = _mesh_idx_in_csc_list;
		srcSubMeshIndex = _src_submesh_idx;
		cmbSubMeshIndex = _cmb_submesh_idx;
		triIndicesStart = _tri_start;
		triIndicesCount = _tri_count;
	}
}
public sealed class MergeResultExtendBoneInfo
{
	/// <summary>
	/// Root of one cloned subtree of extra bones, and how many of its transforms received new bone
	/// indices.
	/// </summary>
	public Transform theExtendBoneRoot;
	public int allFollowerBonesAmount;

	public MergeResultExtendBoneInfo(Transform _extend_bone_root, int _all_follower_bones_amount)
	{
		theExtendBoneRoot = _extend_bone_root;
		allFollowerBonesAmount = _all_follower_bones_amount;
	}
}


public class SkinnedMeshCombiner
{
	/// <summary>
	/// Sets the output submesh order: each material here collects every source submesh whose stored
	/// material name equals its name, and source submeshes with no match are left out of the
	/// result.
	/// </summary>
	public Material[] availableSharedMaterials;

	public bool isCreateMergeResultExBone = true;
	/// <summary>
	/// Enables resultMappings, one record per source submesh placed in the combined mesh.
	/// </summary>
	public bool isCreateCombineResultMap = false;

	public bool isAvailableVertexUVs0 = true;
	public bool isAvailableVertexUVs2 = false;
	public bool isAvailableVertexColors = false;

	public Transform[] resultBones;
	/// <summary>
	/// Entry count of mergedBonesIndexRemapTable; it sizes the bind pose array in
	/// GenerateCombinedMesh.
	/// </summary>
	int boneCount;
	public List<MergeResultExtendBoneInfo> resultExBonesInfo;

	public Mesh resultMesh;
	public Material[] resultMaterials;
	public List<CombineResultMappingInfo> resultMappings;

	/// <summary>
	/// Value type: a copy taken from the dictionary must be stored back before a change takes
	/// effect.
	/// </summary>
	struct BoneRemapElement
	{
		public int boneIndex;
		public Transform theBone;

		public BoneRemapElement(int _bone_index, Transform _the_bone)
		{
			boneIndex = _bone_index;
			theBone = _the_bone;
		}
	}
	/// <summary>
	/// Maps a bone name to its index in resultBones and its transform in the merged hierarchy;
	/// lookups go by name alone, so names have to be unique.
	/// </summary>
	Dictionary<string, BoneRemapElement> mergedBonesIndexRemapTable;//クソが付く非効率・・・

	public Transform GenerateMergedBoneHierarchy(Transform _template_bone_hierarchy_root, Transform[] _templateIndexOrderedBones, List<Transform> _merge_bone_list)
	{
		// State from an earlier call is cleared so that indices restart at 0.
		if ( mergedBonesIndexRemapTable == null ) {
			mergedBonesIndexRemapTable = new Dictionary<string, BoneRemapElement>();
		} else {
			mergedBonesIndexRemapTable.Clear();
		}
		resultBones = null;
		boneCount = 0;
		if ( resultExBonesInfo != null )
			resultExBonesInfo.Clear();

		int i, sz;
		//テンプレートのボーン構造と同じものから先に生成・コピーする
		Transform mrged_hierarchy_root = GameObject.Instantiate( _template_bone_hierarchy_root ) as Transform;
		// Instantiate appends "(Clone)" to the root's name; restoring the name keeps the
		// template's name on the merged root.
		mrged_hierarchy_root.name = _template_bone_hierarchy_root.name;
		//キャッシュインデックスへの変換テーブルをテンプレートボーンのみで作成開始
		for ( i = 0, sz = _templateIndexOrderedBones.Length; i < sz; ++i ) {
			// Template bones take indices 0 to n-1 in the given order, with no transform yet; a
			// repeated name makes Add throw.
			mergedBonesIndexRemapTable.Add( _templateIndexOrderedBones[i].name, new BoneRemapElement( i, null ) );
		}
		//キャッシュインデックスへの変換テーブルのためにテンプレートボーンを検索
		StoreTemplateBonesForRemapTable_Recursive( mrged_hierarchy_root );
		// boneCount equals the template bone count here, and the template slots now point at the
		// cloned transforms.
		boneCount = mergedBonesIndexRemapTable.Count;

		//新しくテーブルに追加すべきブレンド用の追加骨を検索
		string bone_name_recovery;
		if ( _merge_bone_list != null && _merge_bone_list.Count > 0 ) {
			if ( isCreateMergeResultExBone && resultExBonesInfo == null )
				resultExBonesInfo = new List<MergeResultExtendBoneInfo>();

			foreach ( Transform one in _merge_bone_list ) {
				bone_name_recovery = one.name;
				// The merge root is searched under the name "Y" and gets its own name back
				// afterwards; the returned count is where the next root's new bones start.
				one.name = "Y";
				boneCount = StoreExtendBonesForRemapTable_Recursive( one, boneCount, true );
				one.name = bone_name_recovery;
			}
		}

		//キャッシュインデックスの順番に並び変えてボーンリストを完成させる
		Transform[] results = new Transform[boneCount];
		// Places each transform at its index; a template name with no transform in the clone
		// leaves a null slot.
		foreach ( BoneRemapElement one in mergedBonesIndexRemapTable.Values ) {
			results[one.boneIndex] = one.theBone;
		}
		resultBones = results;

		return (mrged_hierarchy_root);
	}
	void StoreTemplateBonesForRemapTable_Recursive(Transform _template_bone_one)
	{
		// Throws KeyNotFoundException for any transform in the clone, root included, whose name is
		// not a template bone name.
		BoneRemapElement bre = mergedBonesIndexRemapTable[_template_bone_one.name];
		bre.theBone = _template_bone_one;
		mergedBonesIndexRemapTable[_template_bone_one.name] = bre;//valueTypeなので書き換え忘れに注意

		int tr_idx = 0, tr_amount = _template_bone_one.childCount;
		while ( tr_idx < tr_amount ) {
			StoreTemplateBonesForRemapTable_Recursive( _template_bone_one.GetChild( tr_idx ) );
			++tr_idx;
		}
	}
	int StoreExtendBonesForRemapTable_Recursive(Transform _merge_bone_one, int _idx_cnt, bool _b_search)
	{
		// Only names not yet in the table are new. In search mode, the first new transform on a
		// path is cloned with its subtree, and its original children are not walked. In non-search
		// mode, each new name takes the next index. A known name is passed through to its children
		// in the same mode.
		if ( !mergedBonesIndexRemapTable.ContainsKey( _merge_bone_one.name ) ) {
			if ( _b_search ) {
				//ブレンド取りをし、アニメ対象骨にぶら下がっているもの全て。
				int ext_idx_start, ext_idx_end;
				Transform extend_bone_one = GameObject.Instantiate( _merge_bone_one ) as Transform;
				extend_bone_one.name = _merge_bone_one.name;
				//ペアレントを変えるとキャッシュS_Rが崩れるのでローカル座標取得
				Vector3 org_loc_pos = _merge_bone_one.transform.localPosition;
				Quaternion org_loc_rot = _merge_bone_one.transform.localRotation;
				//ペアレントを変え、
				extend_bone_one.parent = mergedBonesIndexRemapTable[_merge_bone_one.parent.name].theBone;
				//ローカル座標再設定。
				extend_bone_one.transform.localPosition = org_loc_pos;
				// Setting parent keeps the world pose, so the original local position and rotation
				// are written back to sit the clone under its new parent as it sat under the old
				// one; the parent's name must already map to a transform.
				extend_bone_one.transform.localRotation = org_loc_rot;
				//ボーンのみで検索すると、末端データが抜ける？らしく（知らんが）、範囲とトランスフォーム・数量管理。
				ext_idx_start = _idx_cnt;
				// Example: with 50 template bones, a new "HairA" with two children under "Head" is
				// cloned under the merged Head, and its three transforms get indices 50, 51 and
				// 52; the count returned is 53, and the info records 3.
				_idx_cnt = StoreExtendBonesForRemapTable_Recursive( extend_bone_one, _idx_cnt, false/*ボーン以外も全て加える*/);
				ext_idx_end = _idx_cnt;
				if ( isCreateMergeResultExBone )
					resultExBonesInfo.Add( new MergeResultExtendBoneInfo( extend_bone_one, ext_idx_end - ext_idx_start ) );//デバッグ表示用
				return (_idx_cnt);
			} else {
				mergedBonesIndexRemapTable.Add( _merge_bone_one.name, new BoneRemapElement( _idx_cnt, _merge_bone_one ) );
				++_idx_cnt;
			}
		}

		// Iterating a Transform visits its direct children.
		foreach ( Transform one in _merge_bone_one ) {
			_idx_cnt = StoreExtendBonesForRemapTable_Recursive( one, _idx_cnt, _b_search );
		}

		return (_idx_cnt);
	}

	public void GenerateCombinedMesh(List<CombinSourceContainer> _csc_list)
	{
		resultMesh = null;
		resultMaterials = null;
		if ( resultMappings != null )
			resultMappings.Clear();

		CombinSourceContainer one_csc;
		int i, unit_vtx_start_idx;
		int smr_sz = _csc_list.Count;
		int smr_j, i_end;
		int[] all_skinned_mesh_vtcs_start_idxs = new int[smr_sz];
		unit_vtx_start_idx = 0;
		// First pass fixes each source's vertex offset: meshes of 100, 200 and 50 vertices start
		// at 0, 100 and 300, for 350 in total. Null entries are skipped and keep offset 0.
		for ( i = 0; i < smr_sz; ++i ) {
			if ( _csc_list[i] == null )
				continue;//nullは無視
			one_csc = _csc_list[i];
			all_skinned_mesh_vtcs_start_idxs[i] = unit_vtx_start_idx;
			unit_vtx_start_idx += one_csc.skinnedMesh.vertexCount;
		}

		Vector3[] vertices = new Vector3[unit_vtx_start_idx];
		Vector3[] normals = new Vector3[unit_vtx_start_idx];
		Vector4[] tangents = new Vector4[unit_vtx_start_idx];
		Vector2[] uv0_enable = !isAvailableVertexUVs0 ? null : new Vector2[unit_vtx_start_idx];
		Vector2[] uv2_enable = !isAvailableVertexUVs2 ? null : new Vector2[unit_vtx_start_idx];
		Color[] color_enable = !isAvailableVertexColors ? null : new Color[unit_vtx_start_idx];
		Color32[] color32_enable = !isAvailableVertexColors ? null : new Color32[unit_vtx_start_idx];
		BoneWeight[] bone_weights = new BoneWeight[unit_vtx_start_idx];
		Matrix4x4[] bind_poses = new Matrix4x4[boneCount];
		// One bit per merged bone marks whether its bind pose is already set: bone 37 is bit 5 of
		// word 1.
		int[] bind_poses_flags = new int[boneCount / 32 + 1];

		// 全メッシュ情報を１つのメッシュへとマージ
		//複数メッシュでの、使用ボーンインデックスマージを開始
		//同時にバインドポーズをマージする。
		//同時にマテリアル順をマージ。・・・シューター系とアドベンチャー系で並び順が違う問題リスクのため、リストを信用する形で修正。
		for ( i = 0; i < smr_sz; ++i ) {
			if ( _csc_list[i] == null )
				continue;//nullは無視
			one_csc = _csc_list[i];

			// メッシュ情報を格納.
			one_csc.skinnedMesh.vertices.CopyTo( vertices, all_skinned_mesh_vtcs_start_idxs[i] );
			if ( isAvailableVertexUVs0 )
				one_csc.skinnedMesh.uv.CopyTo( uv0_enable, all_skinned_mesh_vtcs_start_idxs[i] );
			if ( isAvailableVertexUVs2 )
				one_csc.skinnedMesh.uv2.CopyTo( uv2_enable, all_skinned_mesh_vtcs_start_idxs[i] );
			one_csc.skinnedMesh.normals.CopyTo( normals, all_skinned_mesh_vtcs_start_idxs[i] );
			one_csc.skinnedMesh.tangents.CopyTo( tangents, all_skinned_mesh_vtcs_start_idxs[i] );

			if ( isAvailableVertexColors )
				one_csc.skinnedMesh.colors.CopyTo( color_enable, all_skinned_mesh_vtcs_start_idxs[i] );
			if ( isAvailableVertexColors )
				one_csc.skinnedMesh.colors32.CopyTo( color32_enable, all_skinned_mesh_vtcs_start_idxs[i] );
			one_csc.skinnedMesh.boneWeights.CopyTo( bone_weights, all_skinned_mesh_vtcs_start_idxs[i] );
			//ボーンリストから変換テーブルを作るため、メッシュを辿る前にボーンインデックスの set は行われている必要がある。

			//このメッシュ（CSC）のバインドポーズ変換を開始
			//メッシュのマージに対するボーンインデックス修正もしてしまう。
			//各ボーン変換参照の修正をする・・・頂点数だけ実行なので相当時間かかるかも。
			for ( int v = 0, tn_v = one_csc.skinnedMesh.vertexCount; v < tn_v; ++v ) {
				int unified_merged_vtx_idx = v + all_skinned_mesh_vtcs_start_idxs[i];
				//※ボーン参照修正
				bone_weights[unified_merged_vtx_idx].boneIndex0 = mergedBonesIndexRemapTable[one_csc.indexOrderedBoneNames[bone_weights[unified_merged_vtx_idx].boneIndex0]].boneIndex;
				bone_weights[unified_merged_vtx_idx].boneIndex1 = mergedBonesIndexRemapTable[one_csc.indexOrderedBoneNames[bone_weights[unified_merged_vtx_idx].boneIndex1]].boneIndex;
				bone_weights[unified_merged_vtx_idx].boneIndex2 = mergedBonesIndexRemapTable[one_csc.indexOrderedBoneNames[bone_weights[unified_merged_vtx_idx].boneIndex2]].boneIndex;
				bone_weights[unified_merged_vtx_idx].boneIndex3 = mergedBonesIndexRemapTable[one_csc.indexOrderedBoneNames[bone_weights[unified_merged_vtx_idx].boneIndex3]].boneIndex;
			}

			for ( int bp = 0, tn_bp = one_csc.indexOrderedBoneNames.Length; bp < tn_bp; ++bp ) {
				//バインドポーズ
				int bn = mergedBonesIndexRemapTable[one_csc.indexOrderedBoneNames[bp]].boneIndex;
				int true32_idx = bn / 32;
				// The first source that references a bone supplies its bind pose, and later poses
				// for it are ignored; a bone that no source references keeps a zero matrix.
				if ( (bind_poses_flags[true32_idx] & (1 << (bn & 31))) == 0 ) {
					bind_poses_flags[true32_idx] |= (1 << (bn & 31));
					bind_poses[bn] = one_csc.skinnedMesh.bindposes[bp];
				}
			}
		}

		// rsz is the number of candidate materials, one potential output submesh each.
		int r, rsz = availableSharedMaterials.Length;

		//シェーダー対象コンテナ
		//利用マテリアル毎にExポインタPtrリストを作っておく
		//ExポインタPtrリストはsubMeshとしてマージ側にAddして再現する。
		List<uint>[] ptr_list_by_extended_material = new List<uint>[rsz];
		//マテリアルの検索用
		Func<string, int> find_used_shared_material = ( name ) => {
			// Exact, case-sensitive name match; returns -1 when no material has the name.
			for ( int ish = 0, rss = availableSharedMaterials.Length; ish < rss; ++ish ) {
				if ( name.Equals( availableSharedMaterials[ish].name ) )
					return (ish);
			}
			return (-1);
		};

		//ポインタpt_listをマテリアル毎に格納していく
		for ( i = 0; i < smr_sz; ++i ) {
			if ( _csc_list[i] == null )
				continue;//nullは無視
			one_csc = _csc_list[i];
			// With no subMeshList, every submesh is taken and its material name is read at the
			// same index, so indexOrderedMaterialNames needs at least subMeshCount entries.
			if ( one_csc.subMeshList == null ) {
				//nullの時、サブメッシュ番号はindexOrderedMaterialNamesの番号に等しい筈
				for ( smr_j = 0, i_end = one_csc.skinnedMesh.subMeshCount; smr_j < i_end; ++smr_j ) {
					int rndr_shr_id = find_used_shared_material( one_csc.indexOrderedMaterialNames[smr_j] );
					if ( rndr_shr_id >= 0 ) {
						if ( ptr_list_by_extended_material[rndr_shr_id] == null )
							ptr_list_by_extended_material[rndr_shr_id] = new List<uint>();

						// Packs the source list index and the submesh index into one uint of 16
						// bits each: source 2, submesh 1 gives 0x00020001. Both must stay below
						// 65536.
						ptr_list_by_extended_material[rndr_shr_id].Add( (uint)((i & 0xFFFF) << 16 | smr_j & 0xFFFF) );
					}
				}
			} else {
				for ( smr_j = 0, i_end = one_csc.subMeshList.Length; smr_j < i_end; ++smr_j ) {
					int rndr_shr_id = find_used_shared_material( one_csc.indexOrderedMaterialNames[one_csc.subMeshList[smr_j]] );
					if ( rndr_shr_id >= 0 ) {
						if ( ptr_list_by_extended_material[rndr_shr_id] == null )
							ptr_list_by_extended_material[rndr_shr_id] = new List<uint>();

						// The real submesh number from subMeshList is stored here, not its
						// position in that list.
						ptr_list_by_extended_material[rndr_shr_id].Add( (uint)((i & 0xFFFF) << 16 | one_csc.subMeshList[smr_j] & 0xFFFF) );
					}
				}
			}
		}


		//const value and flag initialize
		Dictionary<int, int[]>[] sub_mesh_partitinal_id_table = new Dictionary<int, int[]>[rsz];
		int[] sub_mesh_array_size_from_materials = new int[rsz];

		int[] merged_mesh_parts_triangles;

		int s = 0, s_amount = 0;
		int unified_srcmsh_idx;
		// Fetches each referenced submesh's indices once, sums their lengths per material, and
		// keys them by position in the material's list so that the next loop, walking the same
		// list, finds them. s ends as the number of materials used, s_amount as the number of
		// source submeshes.
		for ( r = 0; r < rsz; ++r ) {
			if ( ptr_list_by_extended_material[r] == null )
				continue;

			sub_mesh_partitinal_id_table[r] = new Dictionary<int, int[]>( ptr_list_by_extended_material[r].Count );

			for ( smr_j = 0, i_end = ptr_list_by_extended_material[r].Count; smr_j < i_end; ++smr_j ) {
				i = (int)ptr_list_by_extended_material[r][smr_j] >> 16 & 0xFFFF;
				int j = (int)ptr_list_by_extended_material[r][smr_j] & 0xFFFF;
				merged_mesh_parts_triangles = _csc_list[i].skinnedMesh.GetIndices( j );
				sub_mesh_array_size_from_materials[r] += merged_mesh_parts_triangles.Length;

				sub_mesh_partitinal_id_table[r].Add( smr_j, merged_mesh_parts_triangles );

				++s_amount;
			}
			++s;
		}

		//※初期化 & 変数バッファ・サイズ確定
		int[][] new_sub_mesh_indices_list = new int[s][];
		Material[] render_materials = new Material[s];

		if ( isCreateCombineResultMap && resultMappings == null )
			resultMappings = new List<CombineResultMappingInfo>( s_amount );

		r = 0;
		s = 0;
		for ( ; r < rsz; ++r ) {
			if ( ptr_list_by_extended_material[r] == null )
				continue;

			// Materials without submeshes get no slot, so output submesh s is the s-th used
			// material in availableSharedMaterials order.
			new_sub_mesh_indices_list[s] = new int[sub_mesh_array_size_from_materials[r]];

			int array_idx_offset = 0;
			for ( i = 0, i_end = ptr_list_by_extended_material[r].Count; i < i_end; ++i ) {
				//取り出しポインタを参照付近

				int smr_id = (int)ptr_list_by_extended_material[r][i] >> 16 & 0xFFFF;
				int smr_submsh_id = (int)ptr_list_by_extended_material[r][i] & 0xFFFF;

				// Indices are copied and then shifted by the source's vertex offset: index 5 from
				// a mesh starting at 100 becomes 105.
				sub_mesh_partitinal_id_table[r][i].CopyTo( new_sub_mesh_indices_list[s], array_idx_offset );

				// 参照するVertexIndexをずらす
				if ( all_skinned_mesh_vtcs_start_idxs[smr_id] > 0 ) {
					for ( smr_j = 0, unified_srcmsh_idx = sub_mesh_partitinal_id_table[r][i].Length; smr_j < unified_srcmsh_idx; ++smr_j ) {
						new_sub_mesh_indices_list[s][smr_j + array_idx_offset] += all_skinned_mesh_vtcs_start_idxs[smr_id];
					}
				}

				//resultMapping: unity mesh Pair<sub_mesh_partitinal_id, tri_indices>
				if ( isCreateCombineResultMap )
					resultMappings.Add( new CombineResultMappingInfo( smr_id, smr_submsh_id, s, array_idx_offset, sub_mesh_partitinal_id_table[r][i].Length ) );

				array_idx_offset += sub_mesh_partitinal_id_table[r][i].Length;

			}

			// マテリアルを設定し、結合するが削除するときはペアを保持しておく
			render_materials[s] = availableSharedMaterials[r];
			++s;
		}

		// 新しくメッシュを作成し、マージする
		Mesh combineMesh = new Mesh();
		combineMesh.vertices = vertices;
		combineMesh.normals = normals;
		combineMesh.tangents = tangents;
		// A disabled channel is given an empty array rather than left unset.
		combineMesh.uv = !isAvailableVertexUVs0 ? new Vector2[0] : uv0_enable;
		combineMesh.uv2 = !isAvailableVertexUVs2 ? new Vector2[0] : uv2_enable;
		combineMesh.colors = !isAvailableVertexColors ? new Color[0] : color_enable;
		combineMesh.colors32 = !isAvailableVertexColors ? new Color32[0] : color32_enable;
		combineMesh.boneWeights = bone_weights;
		combineMesh.bindposes = bind_poses;
		combineMesh.subMeshCount = rsz;

		// One index array is set per used material, at submesh positions 0 to s-1.
		for ( s = 0; s < new_sub_mesh_indices_list.Length; ++s ) {
			combineMesh.SetIndices( new_sub_mesh_indices_list[s], MeshTopology.Triangles, s );
		}

		// Bounds are rebuilt from the merged vertices.
		combineMesh.RecalculateBounds();

		resultMesh = combineMesh;
		resultMaterials = render_materials;
	}
}
