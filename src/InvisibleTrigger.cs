using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a child of a block. While facing front, it turns off the shadows of blocks it touches
/// and records them in its own list and in the parent block's list.
/// </summary>
public class InvisibleTrigger : MonoBehaviour {

    /// <summary>
    /// 자신이 속한 보이지 않는 블럭
    /// </summary>
    Block _parentInvisibleBlock;

    /// <summary>
    /// 그림자가 짤린 블럭목록
    /// </summary>
    Dictionary<int, Block> _disabledShadowBlock = new Dictionary<int, Block>();


    // Start is called before the first frame update
    void Start() {
        _parentInvisibleBlock = GetComponentInParent<Block>();
    }

    // Update is called once per frame
    void Update()  {

    }

    private void OnTriggerEnter(Collider other) {

        //부모의 회전도를 구한다. 
        float quarterTurns = transform.rotation.eulerAngles.y / 90.0f;
        // The y angle is counted in 90-degree steps and rounded: 0° and 360° give 0, 90° gives 1 and
        // 270° gives 3. Only 0 passes the check below.
        int rotate = Mathf.RoundToInt(quarterTurns) % 4;

        //회전이 없는 경우에만 대상을 검사한다. 
        //90도 단위로 회전하므로, 회전도 0에 해당하는 정면의 블럭만 그림자 판정을 함
        if(rotate <= 0  ) {
            
            //그림자 판정 
            var targetMeshRenderer = other.gameObject.GetComponentInParent<Renderer>();
            if( targetMeshRenderer) {
                targetMeshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }

            //블럭정보 저장
            var targetBlock = other.gameObject.GetComponentInParent<Block>();
            if(targetBlock) {
                // Keyed by instance ID, so entering the same block again overwrites its entry
                // instead of adding a second one.
                _disabledShadowBlock[targetBlock.GetInstanceID()] = targetBlock;
                _parentInvisibleBlock._disabledShadowBlock[targetBlock.GetInstanceID()] = targetBlock;
            }

        }
    }

    private void OnTriggerStay(Collider other) {

    }

    private void OnTriggerExit(Collider other) {
        //그림자 원복
        var targetMeshRenderer = other.gameObject.GetComponentInParent<Renderer>();
        // The shadow is turned back on whatever the rotation was when the block entered.
        if (targetMeshRenderer) {
            targetMeshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
        }

        //그림자 판정에서 제외한 대상을 지운다
        var targetBlock = other.gameObject.GetComponentInParent<Block>();
        if (targetBlock) {
            // Only this trigger's own list is updated here.
            _disabledShadowBlock.Remove(targetBlock.GetInstanceID());
        }

    }


    /// <summary>
    /// 자신이 위치한 블록이 그림자를 검사할 필요가 있는 블럭인가?
    /// </summary>
    /// <returns></returns>
    public bool isTriggeredValidBlock() {
        return true;
    }


    /// <summary>
    /// 그림자를 없앤 블러가 하나라도 있다면
    /// </summary>
    /// <returns></returns>
    public bool IsTriggeredAny() {
        // True while at least one block that entered at front rotation has not yet left.
        return _disabledShadowBlock.Count > 0;
    }

}
