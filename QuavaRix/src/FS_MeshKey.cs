/*
 * Lookup key pairing a material with a static flag, so keys built from the same material and flag
 * compare equal and hash identically.
 */
using UnityEngine;

public class FS_MeshKey {
	public bool	isStatic;
	public Material	mat;

	public FS_MeshKey(Material m,bool s) {
		isStatic = s;
		mat = m;
	}

	public override bool Equals(System.Object obj) {
		if (!(obj is FS_MeshKey)) {
			return false;
		}
		FS_MeshKey key = (FS_MeshKey)obj;
		if (key.isStatic == isStatic && key.mat == mat) {
			return true;
		}
		return false;
	}

	public override int GetHashCode() {
		return isStatic.GetHashCode() ^ mat.GetHashCode();
	}
}
