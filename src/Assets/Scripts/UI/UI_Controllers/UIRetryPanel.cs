/*
 * Adds nothing to UIPanel; it inherits all show, hide and back behaviour.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIRetryPanel : UIPanel {

}
