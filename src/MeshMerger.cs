/*
 * Merges several mesh filters into one skinned mesh on this object, treating each source filter as
 * a bone so the merged geometry still follows each source's transform. Regist first sizes every
 * output array from the summed counts. It then copies each mesh's triangles, vertices, normals and
 * UVs in the same filter order, binding every vertex fully to its own source's bone.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour {
	public MeshFilter[] meshFilters;
	
	public Material material;
	
	public void Regist(Component[] comps) {
		// comps is used only when meshFilters is empty, and each entry is cast to MeshFilter.
		if (meshFilters.Length == 0) {
			meshFilters = new MeshFilter[comps.Length];
			int i = 0;
			foreach (Component comp in comps) {
				meshFilters[i++] = (MeshFilter)comp;
			}
		}
		
		int vertexCount = 0;
		int normalCount = 0;
		int triCount = 0;
		int uvCount = 0;
		
		foreach (MeshFilter meshFilter in meshFilters) {
			vertexCount += meshFilter.mesh.vertices.Length;
			normalCount += meshFilter.mesh.normals.Length;
			triCount += meshFilter.mesh.triangles.Length;
			uvCount += meshFilter.mesh.uv.Length;
			
			// Unless a material was assigned beforehand, the first source's renderer material is
			// taken.
			if (material == null) {
				material = meshFilter.gameObject.GetComponent<Renderer>().material;
			}
		}
		
		Vector3[] newVert = new Vector3[vertexCount];
		Vector3[] newNml = new Vector3[normalCount];
		Transform[] bones = new Transform[meshFilters.Length];
		
		Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
		
		BoneWeight[] weights = new BoneWeight[vertexCount];
		int[] newTri = new int[triCount];
		Vector2[] newUvs = new Vector2[uvCount];
		
		int vertIndex = 0;
		int normalIndex = 0;
		int triIndex = 0;
		int uvIndex = 0;
		int boneIndex = 0;
		
		foreach (MeshFilter meshFilter in meshFilters) {
			foreach (int tri in meshFilter.mesh.triangles) {
				// Indices are shifted by the number of vertices already copied, so if the first
				// mesh has 4 vertices, the second mesh's index 0 becomes 4. This loop must run
				// before the vertex loop advances vertIndex.
				newTri[triIndex++] = tri + vertIndex;
			}
					
			bones[boneIndex] = meshFilter.transform;
						
			// With an identity bind pose, vertices stay in their source's local space and the
			// bone's transform places them.
			bindPoses[boneIndex] = Matrix4x4.identity;
						
			foreach (Vector3 vtx in meshFilter.mesh.vertices) {
				weights[vertIndex].weight0 = 1.0f;
				weights[vertIndex].boneIndex0 = boneIndex;
				newVert[vertIndex++] = vtx;
			}
			
			foreach (Vector3 nml in meshFilter.mesh.normals) {
				newNml[normalIndex++] = nml;
			}
					
			foreach (Vector2 uv in meshFilter.mesh.uv) {
				newUvs[uvIndex++] = uv;
			}
			
			boneIndex++;
		}
		
		Mesh newMesh = new Mesh();
		newMesh.name = gameObject.name;
		newMesh.vertices = newVert;
		newMesh.normals = newNml;
		newMesh.boneWeights = weights;
		newMesh.uv = newUvs;
		newMesh.triangles = newTri;
		newMesh.bindposes = bindPoses;
		
		// Each call adds another SkinnedMeshRenderer to this object.
		SkinnedMeshRenderer smr = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		smr.sharedMesh = newMesh;
		smr.bones = bones;
		// The material goes on this object's Renderer, which is the new skinned renderer when the
		// object had no renderer before.
		GetComponent<Renderer>().material = material;
	}
}
