/*
 * Passes taps and slides on a child of a rotating wheel to the parent ObjectRotor, so touching any
 * child records the drag start or turns the whole wheel; ObjectRotor.Awake attaches this and sets
 * the parent.
 */
using UnityEngine;

public class ObjectRotorChild : TouchObject { // скрипт детей вращающегося объекта
	private ObjectRotor		parentRotor;

	public void setParentRotor(ObjectRotor parentRotor) {
		this.parentRotor=parentRotor;
	}
	#region touch object

	protected override void onTapAction() {
		parentRotor.setLastTouch(getTouchPoint());
	}

	protected override void onSlideAction(Vector2 delta) {
		parentRotor.setRotation(getTouchPoint());
	}
	#endregion

}
