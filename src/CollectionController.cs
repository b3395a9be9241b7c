/*
 * Root state machine for the collection screen. Start enters CollectionInitState, and the two
 * vectors give the panel's centered position and a position shifted 960 units to the right.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class CollectionController : StateMachine
{
    public RectTransform collectPanel;
    public CollectUIController uiCtrl;
    public CollectionUILanguage UILanguage;

    public FadeOut fadeOut;
    public GameObject fadeIn;

    public Vector3 panelTransformCenter = new Vector3(0f, 0f, 0f);
    public Vector3 panelTransformRight = new Vector3(960f, 0f, 0f);

    private void Start()
    {
        ChangeState<CollectionInitState>();
    }
}
