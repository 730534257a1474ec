// Unity's part for one scene: packs the asset bundles into the persistent data folder, then builds
// the scene in code as Unity loads one: objects inactive, fields set, then activated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Framework;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Keeps references to the built objects and assets; the host reaches the player through it for
/// contacts and velocity reports.
/// </summary>
public class Scene
{
    public GameObject root, prefabs, player, dialogue, typing, win, chat, rewardPanel;
    public Data data;
    public NPC chatNpc, shopNpc;
    public equipment smile, ear;
    public TurnFSMManager fsm;
    public NPC_Check shop;
    public beanCounter beans;

    public static Scene Build(string folder)
    {
        // Set first, so the bundle files written below land where the game looks for them when it
        // starts during Make.
        Application.persistentDataPath = folder;
        Directory.CreateDirectory(folder);
        // The bundles must be on disk before Make, because loading them starts inside Make.
        PackBundles(folder);
        var scene = new Scene();
        scene.Make();
        return scene;
    }

    static void PackBundles(string folder)
    {
        string lines = Path.Combine(AppContext.BaseDirectory, "lines");
        var atlas = new SpriteAtlas { name = "character" };
        // Collects the second colon-separated field, the portrait tag in Content's line format,
        // from every line of every lines file. A line 'A:b:0:text' yields 'b', and '-' is dropped.
        var tags = Directory.GetFiles(lines).SelectMany(File.ReadAllLines).Select(l => l.Split(':')[1]).Where(t => t != "-");
        // '-_0' is always added, and Distinct keeps one sprite per tag, so the atlas holds one
        // named sprite for each tag in use.
        foreach (var tag in tags.Append("-_0").Distinct()) atlas.Add(new Sprite { name = tag });
        // Build lower-cases this key; the atlas is the only asset in this bundle.
        AssetBundle.Build(Path.Combine(folder, "characterimg"), new Dictionary<string, Object> { ["assets/art/character.spriteatlas"] = atlas });
        AssetBundle.Build(Path.Combine(folder, "bgm"), Clips("theme"));
        // Clip names become paths such as assets/audio/bake.wav, and LoadAsset also accepts the
        // bare name 'bake'.
        AssetBundle.Build(Path.Combine(folder, "triggerclip"), Clips("进入对战", "状态条降低", "bake", "poka01", "glove", "power_point2"));
        // Two graphs that point at each other by name. The intro option 往左 plays 'left' and ends
        // with playNextNow toward 'next'. The next option 再见 plays 'bye' and ends with pause
        // toward 'intro'.
        AssetBundle.Build(Path.Combine(folder, "dia"), new Dictionary<string, Object>
        {
            ["assets/dia/intro.asset"] = Graph("intro", ("往左", "left", EndType.playNextNow, "next"), ("往右", "right", EndType.none, "intro")),
            ["assets/dia/next.asset"] = Graph("next", ("再见", "bye", EndType.pause, "intro"), ("留下", "stay", EndType.none, "intro")),
        });
    }

    static Dictionary<string, Object> Clips(params string[] names)
    {
        return names.ToDictionary(n => "assets/audio/" + n + ".wav", n => (Object)new AudioClip { name = n });
    }

    /// <summary>StartNode → Content → Options; each option → its Content → an EndNode.</summary>
    static DialogueGraph Graph(string name, params (string option, string lines, EndType end, string next)[] branches)
    {
        // The graph name equals the asset's file name in the bundle, which is what the next values
        // given in PackBundles refer to.
        var graph = ScriptableObject.CreateInstance<DialogueGraph>();
        graph.name = name;
        var start = graph.AddNode<StartNode>();
        var first = Say(graph, name);
        start.GetOutputPort("Out").Connect(first.GetInputPort("In"));
        var options = graph.AddNode<Options>();
        first.GetOutputPort("Out").Connect(options.GetInputPort("In"));
        // Option text i and the port 'options i' are added in the same pass, so the i-th entry of
        // options and that port lead to the same branch. For intro, 'options 0' goes to the 'left'
        // lines.
        for (int i = 0; i < branches.Length; i++)
        {
            options.options.Add(branches[i].option);
            var content = Say(graph, branches[i].lines);
            options.AddOutputPort("options " + i).Connect(content.GetInputPort("In"));
            var end = graph.AddNode<EndNode>();
            end.endType = branches[i].end;
            end.nextGraph = branches[i].next;
            content.GetOutputPort("Out").Connect(end.GetInputPort("In"));
        }
        return graph;
    }

    static Content Say(DialogueGraph graph, string info)
    {
        var content = graph.AddNode<Content>();
        content.Info = info;
        // Reads lines/<info>.txt beside the program; a missing file throws here and stops the
        // build. The text asset takes the same name as Info.
        content.textAsset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "lines", info + ".txt"))) { name = info };
        return content;
    }

    void Make()
    {
        // The smile starts equipped and in the bag. The ear starts unequipped and is handed out
        // only as the chat round's reward.
        smile = Equipment("微笑", true);
        ear = Equipment("倾听的耳朵", false);
        // The data asset loads first; its Awake starts MainProgram, which loads the bundles.
        data = ScriptableObject.CreateInstance<Data>();
        data.equipmentBag.Add(smile);
        // chatNpc has one round of two turns and a 10 second countdown. The first is an ordinary
        // turn whose player line is '一杯咖啡。' with to_type 'yi bei ka fei'. The second is an
        // equipment checkpoint with empty player text.
        chatNpc = Npc("路人", 10, Turn(type_dialogue.dialogueNode.dialogueType.普通, "欢迎光临。", "一杯咖啡。", "yi bei ka fei"),
            Turn(type_dialogue.dialogueNode.dialogueType.装备检查点, "笑一个？", "", ""));
        // The smile option is attached to the round rather than to a turn, and offers '（微笑）' with
        // to_type 'xiao'.
        chatNpc.dialogues[0].equipmentOptions.Add(new type_dialogue.equipmentOption { equip = smile, optionContent = "（微笑）", to_type = "xiao" });
        chatNpc.dialogues[0].rewardEquips.Add(ear);
        // The shop NPC gets a single ordinary turn and an 8 second countdown.
        shopNpc = Npc("店长", 8, Turn(type_dialogue.dialogueNode.dialogueType.普通, "还要什么？", "不用了。", "bu yong"));

        root = new GameObject("Scene");
        // Kept inactive while the scene is assembled, so no component wakes before its fields are
        // set. Activating the root at the end of Make sends Awake and OnEnable with everything
        // already in place.
        root.SetActive(false);
        prefabs = Obj("prefabs");
        // Stays inactive after the root activates, so the templates under it never wake, because
        // the engine's Activate skips children not active in the hierarchy.
        prefabs.SetActive(false);
        // Printer's Awake sets Printer.instance once the root activates.
        Obj("printer").AddComponent<Printer>();
        Obj("global").AddComponent<AudioSource>();
        Obj("effects").AddComponent<AudioSource>();

        player = Obj("player");
        player.tag = "Player";
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<CharacterController>();

        MakeDialogue();
        MakeBattle();
        MakeCoffee();
        root.SetActive(true);
    }

    void MakeDialogue()
    {
        dialogue = Ui("dialogue");
        var manager = dialogue.AddComponent<DialogManager>();
        manager.Name = Label("Name", dialogue);
        manager.Text = Label("Text", dialogue);
        manager.Characterimage = new[]
        {
            new DialogManager.CharacterImage { image = Ui("avatar", dialogue).AddComponent<Image>(), imgTag = DialogManager.imgTag.avater },
            new DialogManager.CharacterImage { image = Ui("cg", dialogue).AddComponent<Image>(), imgTag = DialogManager.imgTag.cg },
        };
        manager.buttonpanel = Ui("buttons", dialogue);
        // Template for option buttons, kept under the inactive prefabs object with a TMP child
        // named 'label'.
        manager.optionbutton = Ui("option", prefabs);
        manager.optionbutton.AddComponent<Image>();
        manager.optionbutton.AddComponent<Button>();
        Label("label", manager.optionbutton);
        manager.toHide.Add(dialogue);

        var start = Ui("start");
        // Clicking starts the graph named 'intro', one of the two packed into the dia bundle. The
        // host's 'click 开始' reaches this button through its label text.
        start.AddComponent<Button>().onClick.AddListener(() => manager.GameStartPlay("intro"));
        Label("label", start).text = "开始";
        // An object named 'intro' with a collider and a dialogueTrigger; the host's 'touch intro'
        // sends it trigger and collision messages.
        var trigger = Obj("intro");
        trigger.AddComponent<BoxCollider2D>();
        trigger.AddComponent<dialogueTrigger>();

        var slot = Ui("slot0").AddComponent<SLslot>();
        slot.timeText = Label("time", slot.gameObject);
        slot.chapterText = Label("chapter", slot.gameObject);
        slot.gameObject.AddComponent<Button>().onClick.AddListener(slot.onClick);
    }

    void MakeBattle()
    {
        win = Ui("win");
        Label("label", win).text = "胜利！";
        win.SetActive(false);
        typing = Ui("typing");
        // Deactivated before TurnFSMManager is added, so that manager does not wake when the root
        // activates, but only once typing itself is activated.
        typing.SetActive(false);
        fsm = typing.AddComponent<TurnFSMManager>();
        fsm.data = data;
        fsm.npc = chatNpc;
        fsm.NPC_image = Ui("npcImage", typing).AddComponent<Image>();
        fsm.roundTimer = Ui("roundTimer", typing).AddComponent<Image>();
        fsm.npcStatus = Ui("npcStatus", typing).AddComponent<Image>();
        fsm.npcText = Label("npcText", typing);
        fsm.playerText = Label("playerText", typing);
        fsm.typeText = Label("typeText", typing);
        fsm.OptionIconParent = Ui("icons", typing).transform;
        fsm.OptionIconPrefab = Ui("OptionIcon", prefabs);
        fsm.OptionIconPrefab.AddComponent<Option>();
        fsm.OptionIconPrefab.AddComponent<Image>();
        fsm.OptionIconPrefab.AddComponent<Button>();
        // The same panel object serves as both the scene's rewardPanel and the manager's.
        rewardPanel = fsm.rewardPanel = Ui("reward", typing);
        fsm.rewardPtext = Label("rewardText", rewardPanel);
        fsm.to_hide = typing;
        fsm.targetCharColor = Color.yellow;

        var loop = Obj("GameLoop").AddComponent<GameLoop>();
        loop.data = data;
        loop.win = win;
        loop.typing = typing;
        loop.turnFSMManager = fsm;

        var chatPanel = Ui("chatPanel");
        chat = Obj("chat");
        chat.AddComponent<BoxCollider2D>();
        var talk = chat.AddComponent<startChat>();
        talk._panel = chatPanel;
        talk.typepanel = typing;
        talk.ten = fsm;
        talk.npc = chatNpc;
        talk.nameText = Label("chatName", chatPanel);
        talk.contentText = Label("chatText", chatPanel);
        // The chat object itself is in startChat's hide list.
        talk.hide.Add(chat);
        talk.dialogueList.Add(new startChat.DialogueItem { speakerName = "路人", dialogueContent = "这里是咖啡店吗？" });
        talk.dialogueList.Add(new startChat.DialogueItem { speakerName = "小雨", dialogueContent = "是的，请进。" });

        shop = Obj("shop").AddComponent<NPC_Check>();
        shop.gameObject.AddComponent<BoxCollider2D>();
        shop.npc = shopNpc;
        shop.data = data;
        shop.humanRate = 0;
    }

    void MakeCoffee()
    {
        Obj("bean1").AddComponent<bean>();
        Obj("bean2").AddComponent<bean>();
        Obj("glove").AddComponent<glove>();
        Obj("baker").AddComponent<baker>();
        Obj("bar").AddComponent<barCounter>();
        Obj("platform").AddComponent<JumpPlatForm>();
        beans = Ui("beans").AddComponent<beanCounter>();
        // Two, matching the two bean objects placed above. beanCounter raises archiveGoal on reset
        // only once the count has reached this.
        beans.goal = 2;
        beans.countText = Label("count", beans.gameObject);
    }

    static equipment Equipment(string name, bool equipped)
    {
        var gear = ScriptableObject.CreateInstance<equipment>();
        // The object name and equipName are the same string, and the icon sprite is named after it
        // too.
        gear.name = gear.equipName = name;
        gear.isEquiped = equipped;
        gear.OptionIcon = new Sprite { name = name };
        return gear;
    }

    static type_dialogue.dialogueNode Turn(type_dialogue.dialogueNode.dialogueType type, string npc, string player, string toType)
    {
        return new type_dialogue.dialogueNode { type = type, NPC_content = npc, player_content = player, to_type = toType };
    }

    static NPC Npc(string name, float countdown, params type_dialogue.dialogueNode[] turns)
    {
        var round = ScriptableObject.CreateInstance<type_dialogue>();
        round.Nodes.AddRange(turns);
        round.equipCheck = false;
        var npc = ScriptableObject.CreateInstance<NPC>();
        // The object name and npcName match.
        npc.name = npc.npcName = name;
        npc.turnCountDownTime = countdown;
        npc.dialogues.Add(round);
        return npc;
    }

    GameObject Obj(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        // Without a parent, the object goes under root, so everything built here activates with
        // it.
        go.transform.SetParent((parent ?? root).transform);
        return go;
    }

    GameObject Ui(string name, GameObject parent = null)
    {
        var go = Obj(name, parent);
        go.AddComponent<RectTransform>();
        return go;
    }

    TextMeshProUGUI Label(string name, GameObject parent)
    {
        // Each label is its own UI child with the given name, and the host reports its text under
        // that name.
        return Ui(name, parent).AddComponent<TextMeshProUGUI>();
    }
}
