/*
 * Option enums for a mesh and texture baking toolkit: lightmap UV handling, log verbosity, output
 * destination, texture packing algorithm, validation depth, which objects to combine and renderer
 * type, plus a progress callback that takes a message and a float.
 */
namespace DigitalOpus.MB.Core
{
	public enum MB2_LightmapOptions
	{
		preserve_current_lightmapping,
		ignore_UV2,
		copy_UV2_unchanged,
		generate_new_UV2_layout,
		copy_UV2_unchanged_to_separate_rects
	}

	/// <summary>
	/// The levels run from none (0) to trace (5), so a higher number means a more verbose setting.
	/// </summary>
	public enum MB2_LogLevel
	{
		none,
		error,
		warn,
		info,
		debug,
		trace
	}

	public enum MB2_OutputOptions
	{
		bakeIntoSceneObject,
		bakeMeshAssetsInPlace,
		bakeIntoPrefab
	}

	public enum MB2_PackingAlgorithmEnum
	{
		UnitysPackTextures,
		MeshBakerTexturePacker,
		MeshBakerTexturePacker_Fast
	}

	public enum MB2_ValidationLevel
	{
		none,
		quick,
		robust
	}

	public enum MB_ObjsToCombineTypes
	{
		prefabOnly,
		sceneObjOnly,
		dontCare
	}

	/// <summary>
	/// The values do not match MB2_OutputOptions: bakeIntoPrefab is 0 here and 2 there, so casting
	/// a number between the two enums mixes up the options.
	/// </summary>
	public enum MB_OutputOptions
	{
		bakeIntoPrefab,
		bakeMeshsInPlace,
		bakeTextureAtlasesOnly,
		bakeIntoSceneObject
	}

	public enum MB_RenderType
	{
		meshRenderer,
		skinnedMeshRenderer
	}

	public delegate void ProgressUpdateDelegate(string msg, float progress);
}
