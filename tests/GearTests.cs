/*
 * Tests the equipment side: draggable cards that equip items when dropped on a slot or another
 * card, and the humanity bar fed by equipped items. It also covers a gate that needs enough
 * humanity, slot locking, the list that sums item bonuses into the player data, hover tips and an
 * item's full description. Each test builds its UI from inactive objects and wires in the scene's
 * player data. Drags and pointers are driven by calling the handlers directly with made-up pointer
 * events. Card moves get a second of engine time before positions are checked.
 */
using Framework;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GearTests : GameTest
{
    /// <summary>
    /// Builds an item from scratch, so each test controls exactly which items count as equipped and
    /// which bonuses apply.
    /// </summary>
    equipment Gear(string name, bool equipped, equipment.EquipState state = equipment.EquipState.非人的, equipment.effectType effect = equipment.effectType.无效果)
    {
        var gear = ScriptableObject.CreateInstance<equipment>();
        gear.equipName = name;
        gear.isEquiped = equipped;
        gear.equipState = state;
        gear.equipEffect = effect;
        return gear;
    }

    /// <summary>
    /// Makes a 200 by 100 UI card at height 100, tagged as given (paper for cards, slot for the
    /// slot) and carrying its item. Its CanvasGroup is the one whose raycast blocking the drag
    /// turns off and back on.
    /// </summary>
    GameObject Card(GameObject parent, string name, string tag, equipment gear, float x)
    {
        var card = Obj(name, parent, true);
        card.tag = tag;
        card.AddComponent<AddEquip>().equip = gear;
        card.AddComponent<CanvasGroup>();
        card.transform.position = new Vector3(x, 100, 0);
        ((RectTransform)card.transform).sizeDelta = new Vector2(200, 100);
        return card;
    }

    /// <summary>
    /// Runs a whole drag as the event system would: a begin at the card's own position, one drag to
    /// the drop point, and an end whose raycast reports what lies under it. When target is null,
    /// nothing lies under it.
    /// </summary>
    static void Drop(face_drag card, GameObject target, Vector2 at)
    {
        card.OnBeginDrag(new PointerEventData { position = card.transform.position });
        card.OnDrag(new PointerEventData { position = at });
        card.OnEndDrag(new PointerEventData { position = at, pointerCurrentRaycast = new RaycastResult { gameObject = target } });
    }

    [Fact]
    public void CardsShowForTheBagSwapOnDropAndFillTheHumanityBarFromTheEquipped()
    {
        var a = Gear("a", false);
        var b = Gear("b", false);
        var inSlot = Gear("slot", true);
        scene.data.equipmentBag.Clear();
        scene.data.equipmentBag.AddRange(new[] { a, b });
        var root = Obj("face", null, true);
        var cards = Obj("cards", root, true);
        cards.AddComponent<CheckHasEquip>().data = scene.data;
        var cardA = Card(cards, "cardA", "paper", a, 300).AddComponent<face_drag>();
        var cardB = Card(cards, "cardB", "paper", b, 600).AddComponent<face_drag>();
        // cardC carries an item outside the bag and is expected to start hidden, while cardA's bag
        // item shows.
        var cardC = Card(cards, "cardC", "paper", Gear("c", true), 900);
        var slot = Card(root, "slot", "slot", inSlot, 1200);
        var bar = root.AddComponent<humanRate>();
        bar.data = scene.data;
        bar.bar = root.AddComponent<Image>();
        root.SetActive(true);
        Engine.Step();
        Assert.True(cardA.gameObject.activeSelf);
        Assert.False(cardC.activeSelf);

        cardA.OnBeginDrag(new PointerEventData { position = new Vector2(300, 100) });
        // A drag far off screen is clamped to (1820, 1030) instead of following the pointer. The
        // card also stops blocking raycasts, so the drop can find what lies beneath it.
        cardA.OnDrag(new PointerEventData { position = new Vector2(5000, 5000) });
        Assert.Equal(new Vector3(1820, 1030, 0), cardA.transform.position);
        Assert.False(cardA.GetComponent<CanvasGroup>().blocksRaycasts);
        // Dropped on the slot, cardA takes the slot's place after a second. Its item becomes
        // equipped, the slot's item is unequipped and the slot card hides. Swapping one equipped
        // item for another leaves the bar at 0.1.
        Drop(cardA, slot, new Vector2(1200, 100));
        Engine.Run(1);
        Assert.Equal(new Vector3(1200, 100, 0), cardA.transform.position);
        Assert.True(a.isEquiped);
        Assert.False(inSlot.isEquiped);
        Assert.False(slot.activeSelf);
        Assert.Equal(0.1f, bar.bar.fillAmount);

        // Dropped on the equipped cardA, the two cards swap: cardB moves to the slot at 1200 and
        // cardA goes to 600, where cardB started, not back to its own 300.
        Drop(cardB, cardA.gameObject, new Vector2(1200, 100));
        Engine.Run(1);
        Assert.Equal(new Vector3(1200, 100, 0), cardB.transform.position);
        Assert.Equal(new Vector3(600, 100, 0), cardA.transform.position);
        Assert.True(b.isEquiped);
        Assert.False(a.isEquiped);
        Assert.Equal(0.1f, bar.bar.fillAmount);

        // A drop on nothing returns cardB to where the drag began, keeps its item equipped and
        // lets it block raycasts again.
        Drop(cardB, null, new Vector2(50, 50));
        Engine.Run(1);
        Assert.Equal(new Vector3(1200, 100, 0), cardB.transform.position);
        Assert.True(b.isEquiped);
        Assert.True(cardB.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void CheckRateShowsItsTipOnContactAndHidesOnceHumanityIsReached()
    {
        var gate = Obj("gate");
        var tip = Obj("tip", gate);
        tip.SetActive(false);
        var check = gate.AddComponent<checkRate>();
        check.data = scene.data;
        // With humanity below the need of 10, a touch shows the tip and leaving hides it. At
        // exactly 10 the touch turns the whole gate off.
        check.need = 10;
        check.ob = tip;
        gate.SetActive(true);
        Do("touch gate");
        Assert.True(tip.activeSelf);
        Assert.True(gate.activeSelf);
        Do("leave gate");
        Assert.False(tip.activeSelf);
        scene.data.humanRate = 10;
        Do("touch gate");
        Assert.False(gate.activeSelf);
    }

    [Fact]
    public void SlotMatchLocksItsSlot()
    {
        var slot = Obj("slot");
        var group = slot.AddComponent<CanvasGroup>();
        slot.AddComponent<SlotMatch>().setSlotState();
        Assert.False(group.interactable);
        Assert.False(group.blocksRaycasts);
    }

    [Fact]
    public void EquipListAddsRemovesAndSendsItsBonusesToData()
    {
        var list = Obj("equipList").AddComponent<equipList>();
        list.gameObject.SetActive(true);
        var events = MainProgram.Instance.eventMgr;
        var fine = Gear("fine", true, equipment.EquipState.精致的, equipment.effectType.小幅增加回合倒计时);
        var plain = Gear("plain", true, equipment.EquipState.普通的, equipment.effectType.一次回合的扣分减少);
        var rough = Gear("rough", true, equipment.EquipState.潦草的, equipment.effectType.不扣分占比增大);
        events.TriggerEvent("AddEquip", fine);
        events.TriggerEvent("AddEquip", plain);
        events.TriggerEvent("AddEquip", rough);
        // Adding rough twice and removing it once leaves a single rough, after fine and plain in
        // the order they were added.
        events.TriggerEvent("AddEquip", rough);
        events.TriggerEvent("RemoveEquip", rough);
        Assert.Equal(new[] { fine, plain, rough }, list.equipmentBag);

        // The three items' states and effects add up to 3.5 extra countdown and 1 extra cut in the
        // player data.
        events.TriggerEvent("CaculateEquipEffect");
        Assert.Equal(3.5f, scene.data.extraCountdownSum);
        Assert.Equal(1, scene.data.extraCutterSum);
    }

    [Fact]
    public void HoverTipShowsSizesAndFollowsTheMouseAndTheEventsTogglePanels()
    {
        var canvas = Obj("tips", null, true);
        canvas.transform.position = new Vector3(960, 540, 0);
        canvas.AddComponent<Canvas>();
        var tips = canvas.AddComponent<TipManager>();
        tips.tipPanel = Obj("tipPanel", canvas, true);
        tips.tipText = Obj("tipText", tips.tipPanel, true).AddComponent<TextMeshProUGUI>();
        tips.tipCanvas = Obj("tipCanvas", canvas, true);
        ((RectTransform)tips.tipCanvas.transform).sizeDelta = new Vector2(0, 30);
        tips.canvasGroup = tips.tipCanvas.AddComponent<CanvasGroup>();
        tips.mouseOffset = new Vector2(10, -10);
        tips.flow_panel = Obj("flow", canvas).transform;
        tips.equip_panel = Obj("equip", canvas).transform;
        var hover = Obj("card", canvas, true).AddComponent<HoverTip>();
        hover.tipContent = "微笑的嘴";
        canvas.SetActive(true);
        Assert.False(tips.tipPanel.activeSelf);
        Assert.Equal(0, tips.canvasGroup.alpha);

        hover.OnPointerEnter(new PointerEventData());
        // The tip follows the mouse on the next step. (1000, 600) less the canvas at (960, 540) is
        // (40, 60), and the offset (10, -10) makes (50, 50).
        Input.mousePosition = new Vector3(1000, 600, 0);
        Engine.Step();
        Assert.Equal("微笑的嘴", tips.tipText.text);
        // The height keeps the 30 set before, so only the width is derived from the tip.
        Assert.Equal(new Vector2(80, 30), ((RectTransform)tips.tipCanvas.transform).sizeDelta);
        Assert.Equal(1, tips.canvasGroup.alpha);
        Assert.Equal(new Vector3(50, 50, 0), tips.tipPanel.transform.localPosition);
        hover.OnPointerExit(new PointerEventData());
        Assert.False(tips.tipPanel.activeSelf);
        Assert.Equal(0, tips.canvasGroup.alpha);

        // The two events each toggle their own panel, and turning equip back on leaves the flow
        // panel off.
        MainProgram.Instance.eventMgr.TriggerEvent("setFlowPanelActive", false);
        MainProgram.Instance.eventMgr.TriggerEvent("setequipActive", false);
        Assert.False(tips.flow_panel.gameObject.activeSelf);
        Assert.False(tips.equip_panel.gameObject.activeSelf);
        MainProgram.Instance.eventMgr.TriggerEvent("setequipActive", true);
        Assert.True(tips.equip_panel.gameObject.activeSelf);
    }

    [Fact]
    public void TheFullDescriptionNamesTypeAndState()
    {
        // The description is the name, then a type line and a state line, each showing the enum
        // name and then its description after a dash.
        var gear = Gear("微笑的嘴", true, equipment.EquipState.精致的);
        gear.equipType = equipment.EquipType.善良的;
        gear.typeDescription = "温和";
        gear.stateDescription = "干净";
        Assert.Equal("微笑的嘴\n类型：善良的 - 温和\n状态：精致的 - 干净", gear.GetEquipFullDescription());
    }
}
