/*
 * Toggles between the puzzle's blocks and the container's hint children.
 */
using UnityEngine;



public class HintsContainer : MonoBehaviour {
	
    Block[] block;

	// Use this for initialization
	void Start () {
        // Collects only Blocks active at start, anywhere under the parent.
        block = transform.parent.gameObject.GetComponentsInChildren<Block>();
	}


    // Update is called once per frame
	void Update () {
		
	}

    public void ShowHintsBlock(int num)
	{
		// A positive num hides those blocks and shows the first num hints; with 2 and 5 children,
		// children 0 and 1 show. Zero or less restores the blocks and hides every hint.
		if(num > 0) {
			int blockCount = block.Length;
			for(int i = 0; i < blockCount; ++i) {
				block[i].gameObject.SetActive(false);
			}

			blockCount = transform.childCount;
			for(int i = 0; i < blockCount; ++i) {
				if(i < num)
					transform.GetChild(i).gameObject.SetActive(true);
				else
					transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		else {
			int blockCount = block.Length;
			for(int i = 0; i < blockCount; ++i) {
				block[i].gameObject.SetActive(true);
			}

			blockCount = transform.childCount;
			for(int i = 0; i < blockCount; ++i) {
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
    }
}
