// Stands in for the A* Pathfinding Project (AstarPath, AIPath, GridGraph, GraphUpdateObject and its
// JsonFx reader): a plain stand-in written for this project, not the library. Only the members the
// game's code calls. No path search: AIPath walks straight at its target.
using System.Text.Json;
using Pathfinding;
using UnityEngine;

/// <summary>The scene's pathfinder: holds the graphs and applies graph updates to them.</summary>
public class AstarPath : MonoBehaviour
{
	/// <summary>The live pathfinder (set in Awake).</summary>
	public static AstarPath active;

	public GridGraph[] graphs = { new GridGraph() };

	void Awake()
	{
		active = this;
	}

	void OnDestroy()
	{
		if (active == this) active = null;
	}

	/// <summary>Builds every graph's nodes afresh (all tags 0).</summary>
	public void Scan()
	{
		foreach (GridGraph g in graphs)
			g.tags = new int[g.width * g.depth];
	}

	/// <summary>Applies the update to the nodes of each scanned graph inside its bounds.</summary>
	public void UpdateGraphs(GraphUpdateObject guo)
	{
		foreach (GridGraph g in graphs)
		{
			if (g.tags == null || g.tags.Length != g.width * g.depth) continue;
			for (int z = 0; z < g.depth; z++)
				for (int x = 0; x < g.width; x++)
				{
					Vector3 p = g.NodePosition(x, z);
					Bounds b = guo.bounds;
					// A grid graph is flat: only x and z of the bounds count.
					if (p.x < b.min.x || p.x > b.max.x || p.z < b.min.z || p.z > b.max.z) continue;
					if (guo.modifyTag) g.tags[z * g.width + x] = guo.setTag;
				}
		}
	}
}

/// <summary>Walks its object straight at <see cref="target"/>, turning toward it as it goes.</summary>
public class AIPath : MonoBehaviour
{
	public Transform target;
	/// <summary>Units per second.</summary>
	public float speed = 3f;
	/// <summary>Slerp rate of the turn toward the target, per second.</summary>
	public float turningSpeed = 5f;
	public float endReachedDistance = 0.2f;

	/// <summary>True while the target is within endReachedDistance on the floor plane.</summary>
	public bool TargetReached { get; private set; }

	void Update()
	{
		if (target == null) return;
		Vector3 dir = target.position - transform.position;
		dir.y = 0f;
		float dist = dir.magnitude;
		TargetReached = dist <= endReachedDistance;
		if (TargetReached) return;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), turningSpeed * Time.deltaTime);
		Vector3 step = dir * (Mathf.Min(speed * Time.deltaTime, dist) / dist);
		CharacterController cc = GetComponent<CharacterController>();
		if (cc != null) cc.Move(step);
		else transform.position += step;
	}
}

namespace Pathfinding
{
	/// <summary>A flat grid of width x depth square nodes around the origin.</summary>
	public class GridGraph
	{
		public int width, depth;
		public float nodeSize = 1f;
		/// <summary>World size of the grid on x and z.</summary>
		public Vector2 unclampedSize;
		/// <summary>Tag of each node, index z * width + x; null until scanned.</summary>
		public int[] tags;

		/// <summary>Sets the world size from width, depth and nodeSize.</summary>
		public void UpdateSizeFromWidthDepth()
		{
			unclampedSize = new Vector2(width * nodeSize, depth * nodeSize);
		}

		/// <summary>World position of the centre of node (x, z).</summary>
		public Vector3 NodePosition(int x, int z)
		{
			return new Vector3((x + 0.5f) * nodeSize - unclampedSize.x / 2f, 0f, (z + 0.5f) * nodeSize - unclampedSize.y / 2f);
		}
	}

	/// <summary>A change to the nodes inside <see cref="bounds"/>.</summary>
	public class GraphUpdateObject
	{
		public Bounds bounds;
		public bool modifyTag;
		public int setTag;
		/// <summary>Recheck walkability from physics (the stand-in's grid has no walkability to recheck).</summary>
		public bool updatePhysics = true;

		public GraphUpdateObject(Bounds b)
		{
			bounds = b;
		}
	}
}

namespace Pathfinding.Serialization.JsonFx
{
	public static class JsonReader
	{
		public static T Deserialize<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json);
		}
	}
}
