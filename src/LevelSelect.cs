using UnityEngine;

public class LevelSelect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Finds only active child buttons, because GetComponentsInChildren skips inactive ones by
    /// default.
    /// </summary>
    public void CheckUnlocked() {
        var childs = GetComponentsInChildren<LevelSelectButton>();
        foreach(var child in childs) {
            child.CheckUnlocked();
        }
    }
}
