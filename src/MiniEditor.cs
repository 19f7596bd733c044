/*
 * Drives the level editor scene. Awake frees the cursor, turns on editor mode and opens the
 * settings popup, and editing stays off until that popup ends in a new level or a successful load.
 * After that it builds tile and actor buttons from the chosen tileset and actor collection.
 * Switching panels also turns the Grid and DrawTile components on or off. Button clicks pass an
 * index to DrawTile, popups edit single actors, and save, play and exit go through SaveLevel,
 * TestEditorData and SceneMan.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniEditor : MonoBehaviour {
  public static MiniEditor Instance;

  public ActorCollection actorCollection;
  public GroupTileset groupTileset;

  [HideInInspector] public Grid grid;
  [HideInInspector] public DrawTile drawTile;

  [Header("level data")] public int idTileset = 0;
  public string lvl_name = "level";

  [Header("buttons groups")] public GameObject mainButtons;
  public GameObject solidTilesButtons;
  public GameObject actorButtons;
  public GameObject coordsButtons;
  private GameObject currentButtonGroup;

  public SettingsEditorPopup settingsEditorPopup;
  public CoordPopup coordPopup;
  public DirectionPopup directionPopup;
  public GenericMissilePopup missileEditorPopup;
  public MoviblePopup moviblePopup;

  public LayoutMove layoutMove;
  public EditorPopup currentPopup;

  [HideInInspector] public Tileset currentTileset;
  /// <summary>
  /// Gate for Update: it stays false until the settings popup creates or loads a level, so Escape
  /// does nothing while the settings are still open.
  /// </summary>
  private bool canCreate = false;
  /// <summary>
  /// Update reads this to choose between closing currentPopup and going back to the main buttons;
  /// this class never sets it or currentPopup.
  /// </summary>
  public bool popupIsOpen = false;
  
  public GameObject prefabButtonSolidTile;

  private void Awake() {
    Instance = this;
    grid = GetComponent<Grid>();
    drawTile = GetComponent<DrawTile>();
    grid.enabled = canCreate = false;

    settingsEditorPopup.Open(OnClosePopupSettings);
    layoutMove.gameObject.SetActive(false);

    DisableCoordinateSystem();
    Game.Instance.isEditor = true;
  }

  void EnableCoordinateSystem() {
    Cursor.visible = false;
    Cursor.lockState = CursorLockMode.Locked;
    Game.Instance.EnableCoordinateSystem();
  }

  void DisableCoordinateSystem() {
    Cursor.visible = true;
    Cursor.lockState = CursorLockMode.None;
    Game.Instance.DisableCoordinateSystem();
  }

  /// <summary>
  /// Needs currentTileset to be set first, because one solid tile button is made per sprite in it;
  /// each call instantiates a new set of buttons.
  /// </summary>
  public void InitializeUI() {
    // create ui structure with the level data
    CreateHazardButton();
    CreateSolidTilesButton();

    ShowMainButtons();
  }

  #region Mini Editor convenience api

  public void ShowMainButtons() {
    grid.enabled = false;
    drawTile.DisableDraw();
    SetCurrentButtonGroup(mainButtons);
  }

  public void HideMainButtons() {
    mainButtons.SetActive(false);
  }

  public void ShowSolidTilesButtons() {
    grid.enabled = true;
    drawTile.enabled = true;
    SetCurrentButtonGroup(solidTilesButtons);
  }

  public void HideSolidTilesButtons() {
    solidTilesButtons.SetActive(false);
  }

  public void ShowActorsButtons() {
    grid.enabled = true;
    drawTile.enabled = true;
    SetCurrentButtonGroup(actorButtons);
  }

  public void HideActorsButtons() {
    actorButtons.SetActive(false);
  }

  public void ShowCoordsButtons() {
    grid.enabled = true;
    drawTile.enabled = true;
    SetCurrentButtonGroup(coordsButtons);
  }

  public void HideCoordsButtons() {
    coordsButtons.SetActive(false);
  }

  /// <summary>
  /// Only one group is visible through this path, because the previous group is hidden before the
  /// new one is shown. The Hide methods deactivate a group without clearing this field.
  /// </summary>
  void SetCurrentButtonGroup(GameObject g) {
    if (currentButtonGroup != null) {
      currentButtonGroup.SetActive(false);
    }

    currentButtonGroup = g;
    currentButtonGroup.SetActive(true);
  }

  /// <summary>
  /// Undoes what Awake set up: the cursor is locked again and isEditor is cleared before the main
  /// menu scene loads.
  /// </summary>
  public void ExitMiniEditor() {
    EnableCoordinateSystem();
    Game.Instance.isEditor = false;
    SceneMan.Instance.GoToScene("03_main_menu");
  }

  #endregion

  #region Popup Management

  // actors
  public void OpenDirectionPopup(Actor actor) {
    drawTile.enabled = false;
    directionPopup.Open(actor, OnCloseDirectionPopup);
  }

  public void OpenMissilePopup(MissilBase missil) {
    drawTile.enabled = false;
    missileEditorPopup.Open(missil, OnCloseMissilePopup);
  }

  public void OpenMoviblePopup(Movible movible) {
    drawTile.enabled = false;
    moviblePopup.Open(movible, OnCloseMoviblePopup);
  }

  void OnCloseMoviblePopup() {
  }

  void OnCloseMissilePopup() {
  }

  void OnCloseDirectionPopup() {
    drawTile.enabled = true;
  }

  // settings
  public void OnClosePopupSettings() {
    // isCompleteSetting picks the outcome: 0 creates a level, -1 leaves the editor and 1 loads by
    // name. Any other value does nothing and leaves the editor idle.
    if (settingsEditorPopup.isCompleteSetting == 0) {
      // create new level
      canCreate = true;
      idTileset = settingsEditorPopup.idTileset;
      lvl_name = settingsEditorPopup.lvl_name;
      currentTileset = groupTileset.tilesets[idTileset];
      // save level id/global level id tile
      Game.Instance.level.levelName = lvl_name;
      Game.Instance.level.idTileset = idTileset;
      InitializeUI();
      Debug.Log("tileset: " + idTileset + "  name: " + lvl_name);
    }
    else if (settingsEditorPopup.isCompleteSetting == -1) {
      Debug.Log("exit mini-editor");
      ExitMiniEditor();
    }
    else if (settingsEditorPopup.isCompleteSetting == 1) {
      // load
      lvl_name = settingsEditorPopup.lvl_name;
      Game.Instance.level.levelName = lvl_name;
      // LoadLevelEditor reports success. On failure the settings popup reopens with this same
      // method as its callback, so the user is asked again until they create, exit or load
      // successfully.
      bool value = Game.Instance.level.LoadLevelEditor();
      if (value) {
        canCreate = true;
        idTileset = Game.Instance.level.idTileset;
        currentTileset = groupTileset.tilesets[idTileset];
        InitializeUI();
      }
      else {
        grid.enabled = canCreate = false;
        settingsEditorPopup.Open(OnClosePopupSettings);
      }
    }
  }

  #endregion

  void Update() {
    if (!canCreate) return;
    if (Input.GetKeyDown(KeyCode.Escape)) {
      if (!popupIsOpen) {
        ShowMainButtons();
        if (layoutMove.gameObject.activeSelf) {
          layoutMove.gameObject.SetActive(false);
        }
      }
      else {
        if (currentPopup != null) {
          currentPopup.Close();
        }
      }
    }
  }

  public void OnClickSave() {
    Game.Instance.level.gameObject.GetComponent<SaveLevel>().Save();
  }

  public void OnClickEdit() {
    grid.enabled = true;
    drawTile.enabled = true;
    drawTile.EnableEdit();
  }

  public void OnClickMove() {
    grid.enabled = true;
    drawTile.enabled = true;
    drawTile.EnableMove();
  }

  public void OnClickRotate() {
    grid.enabled = true;
    drawTile.enabled = true;
    drawTile.EnableRotateMode();
  }

  public void OnClickPlay() {
    grid.enabled = true;
    drawTile.enabled = true;
    drawTile.EnableRotateMode();
    // Writes the current level into TestEditorData as a string rather than a file, then flags a
    // test run and loads the gameplay scene with the level's name recorded.
    Game.Instance.level.gameObject.GetComponent<SaveLevel>().SaveTest();
    Game.Instance.isGameTest = true;
    TestEditorData.Instance.nameTestLevel = Game.Instance.level.levelName;
    SceneMan.Instance.GoToScene("lvl_base");
  }

  #region Prefabs

  #region SolidTilesButton

  /// <summary>
  /// The button prefab serves as a template. Each copy shows one tileset sprite and passes that
  /// sprite's index to its click handler, and parenting with worldPositionStays false keeps the
  /// prefab's layout values under the group.
  /// </summary>
  public void CreateSolidTilesButton() {
    for (int i = 0; i < currentTileset.tileSprites.Count; i++) {
      GameObject tempB = Instantiate<GameObject>(prefabButtonSolidTile);
      tempB.GetComponent<Image>().sprite = currentTileset.tileSprites[i];
      tempB.transform.SetParent(solidTilesButtons.transform, false);
      AddListenerDetailTileButton(tempB.GetComponent<Button>(), i);
    }
  }

  #endregion

  #region HazardBlock

  public void CreateHazardButton() {
    for (int i = 0; i < actorCollection.prefabs.Count; i++) {
      GameObject tempB = Instantiate<GameObject>(prefabButtonSolidTile);
      // Every actor prefab needs a SpriteRenderer, or this line throws; the prefab's index is what
      // EnableDrawActor later receives.
      tempB.GetComponent<Image>().sprite = actorCollection.prefabs[i].GetComponent<SpriteRenderer>().sprite;
      tempB.transform.SetParent(actorButtons.transform, false);
      AddListeneHazardButton(tempB.GetComponent<Button>(), i);
    }
  }

  #endregion

  #region Listener

  public void AddListenerDetailTileButton(Button g, int idd) {
    // Passing the index through this parameter gives each lambda its own copy; capturing the
    // for-loop variable directly would make every button report the loop's final value.
    g.onClick.AddListener(() => OnClickSolidTileBtn(idd));
  }

  public void AddListeneHazardButton(Button g, int idd) {
    g.onClick.AddListener(() => OnClickHazardBtn(idd));
  }

  #endregion

  #endregion

  #region OnClick

  private void OnClickSolidTileBtn(int _idTile) {
    // Negative indices are clamped to zero, so -3 draws tile 0; the indices these buttons pass
    // already start at 0.
    _idTile = Mathf.Max(0, _idTile);
    drawTile.EnableDrawTiles(_idTile);
  }

  private void OnClickHazardBtn(int _idTile) {
    _idTile = Mathf.Max(0, _idTile);
    drawTile.EnableDrawActor(_idTile);
  }

  /// <summary>
  /// Type 0 asks the coordinate popup for a value first, while type 1 starts drawing an exit
  /// coordinate at once with the value "exit"; other types are ignored.
  /// </summary>
  public void OnClickCoordBtn(int _idType) {
    if (_idType == 0) {
      coordPopup.Open(_idType, OnCloseCoordsPopup);
    }
    else if (_idType == 1) {
      drawTile.EnableDrawCoords(_idType, "exit");
    }
  }

  void OnCloseCoordsPopup(int type, string coord) {
    drawTile.EnableDrawCoords(type, coord);
  }

  #endregion

  public void ShowLayoutMove(GameObject go) {
    layoutMove.gameObject.SetActive(true);
    layoutMove.SetTarget(go);
  }
}
