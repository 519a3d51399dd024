using System;
using UnityEngine;

// Text/MainMenuText.json: stages[stage] for stage 1..10, index 0 unused.
[Serializable]
public class MainMenuTextAset {
    public StageText[] stages;
}

[Serializable]
public class StageText {
    public string title;
}
