/*
 * Drag contract with enable and dragging flags, plus start, per-hit update and stop callbacks.
 */
using UnityEngine;

public interface IDragable
{
	bool dragEnable{ get; set; }
	bool dragging{ get; set; }
	void OnDragStart();
	void OnDragUpdate( GameObject hitOn, Vector3 hitPoint );
	void OnDragStop();
}
