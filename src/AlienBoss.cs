using UnityEngine;
using UnityEngine.SceneManagement;

public class AlienBoss : Alien {
    // event to delegate boss deaths to
    public static event DeathAction OnBossDeath;

    // this boss's randomly generated name upon creation
    public string Name { get; private set; }

    // components unique to bosses that are established upon their creation
    public Torso Torso { get; private set; }
    public Head Head { get; private set; }
    public Legs Legs { get; private set; }
    SpriteRenderer TorsoRenderer { get { return Torso.GetComponent<SpriteRenderer>(); } }
    SpriteRenderer HeadRenderer { get { return Head.GetComponent<SpriteRenderer>(); } }
    SpriteRenderer LegsRenderer { get { return Legs.GetComponent<SpriteRenderer>(); } }

    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
        StartCoroutine(Combat.Fire());
    }

    public override void Initialize() {
        base.Initialize();
        // Parts are looked up by the child names that Build assigns, so this only works after
        // Build has created them.
        Torso = transform.Find("Torso").GetComponent<Torso>();
        Head = transform.Find("Head").GetComponent<Head>();
        Legs = transform.Find("Legs").GetComponent<Legs>();
        // References are collected again so the Renderers and Anims arrays include the new part
        // children.
        EstablishReferences();
    }

    protected override void Update() {
        base.Update();
    }

    protected override void OnDeath() {
        base.OnDeath();
        if (OnBossDeath != null) OnBossDeath();
    }

    // Method to assmeble torso, head, and legs in new alien)
    public void Build(Torso torso, Head head, Legs legs) {
        // assign sprites to boss's parts so their visible (remember, the script component is separate from the representative sprite)
        GameObject tt = Instantiate(torso.gameObject, transform, false);
        GameObject hh = Instantiate(head.gameObject, transform, false);
        GameObject ll = Instantiate(legs.gameObject, transform, false);
        tt.name = "Torso"; hh.name = "Head"; ll.name = "Legs";
        Torso = tt.GetComponent<Torso>();
        Head = hh.GetComponent<Head>();
        Legs = ll.GetComponent<Legs>();
        TorsoRenderer.sprite = Torso.Sprite;
        HeadRenderer.sprite = Head.Sprite;
        LegsRenderer.sprite = Legs.Sprite;

        // renderer stacking order (head renderer takes order 0, so we can stack legs and torso behind)
        TorsoRenderer.sortingOrder = -1;
        LegsRenderer.sortingOrder = -2;

        // set stats (all new and weird because the base parent class has fields for these, so we have to override them with EXISTING base class field)
        maxHealth = Torso.maxHealth;
        maxArmor = Torso.maxArmor;
        healthRegen = Torso.healthRegen;
        armorRegen = Torso.armorRegen;
        minimumDistanceFromPlayer = Head.minimumDistanceFromPlayer;
        alertDistance = Head.alertDistance;
        Combat.range = Head.range;
        // Head shots are added to the shots Combat already has.
        foreach (Combat.Shot s in Head.shots) Combat.AddShot(s);
        Combat.rateOfFireRange = Legs.rateOfFireRange;
        moveSpeed = Legs.moveSpeed;

        // name generation
        Name = GenerateRandomName();

        // Initialize runs again so health and armour start full at the new Torso maxima.
        Initialize();
    }

    // because why not
    string GenerateRandomName() {
        // Picks the joining character with even odds between an apostrophe and a hyphen.
        int t = Random.Range(0, 2);
        return Manager.Files.BossNamePrefixes[Random.Range(0, Manager.Files.BossNamePrefixes.Length)] + (t == 0 ? "'" : "-") + Manager.Files.BossNameSuffixes[Random.Range(0, Manager.Files.BossNameSuffixes.Length)];
    }
}
