using UnityEngine;

public class MirrorLink : MonoBehaviour {
    public Block _blockA;
    public Block _blockB;


    // Start is called before the first frame update
    void Start() {
        // Linked both ways, so each block holds the other as its mirror.
        _blockA.SetLinkedBlock(_blockB, Block.LINKED_TYPE.MIRROR);
        _blockB.SetLinkedBlock(_blockA, Block.LINKED_TYPE.MIRROR);
    }

    // Update is called once per frame
    void Update() {

    }
}
