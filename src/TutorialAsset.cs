using System;
using System.Collections.Generic;
using UnityEngine;

// A level's tutorial file (Text/Tutorial<scene>.json): its lines in order.
[Serializable]
public class TutorialAsset {
    public List<TutorialLine> lines;
}

[Serializable]
public class TutorialLine {
    public string text;
}
