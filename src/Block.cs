using System.Collections.Generic;
using UnityEngine;

public class Block : MonoBehaviour {
    public enum LINKED_TYPE { MIRROR }

    // Blocks whose shadows this block's InvisibleTrigger turned off, keyed by instance id.
    public Dictionary<int, Block> _disabledShadowBlock = new Dictionary<int, Block>();

    bool _selected;
    Block _linkedBlock;
    LINKED_TYPE _linkedType;

    public void SetSelected(bool selected) {
        _selected = selected;
    }

    public void SetLinkedBlock(Block other, LINKED_TYPE type) {
        _linkedBlock = other;
        _linkedType = type;
    }

    // dragValue holds -1, 0 or 1 in x and z (one grid cell); its y is not a move.
    // byLink is true when the call came from the linked block, and is not passed on again.
    public void DragTo(Vector3 dragValue, bool byLink) {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(p.x + dragValue.x, p.y, p.z + dragValue.z);
        if (!byLink && _linkedBlock && _linkedType == LINKED_TYPE.MIRROR)
            _linkedBlock.DragTo(new Vector3(-dragValue.x, dragValue.y, dragValue.z), true);
    }

    // Turns n quarter turns about y; a mirror-linked block turns the other way.
    public void Rotate(int n, bool byLink) {
        transform.localRotation = transform.localRotation * Quaternion.Euler(0, 90 * n, 0);
        if (!byLink && _linkedBlock && _linkedType == LINKED_TYPE.MIRROR)
            _linkedBlock.Rotate(-n, true);
    }
}
