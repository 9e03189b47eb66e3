// Start of the game: builds what the engine's scene would hold, then lets the level load land.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;

public static class Scene
{
    public static GameManage Build()
    {
        var cam = Make("Main Camera", new Vector3(0, 0, -10)).AddComponent<Camera>();
        cam.gameObject.tag = "MainCamera";
        cam.fieldOfView = 60;
        Make("UICamera", new Vector3(0, 0, -10)).AddComponent<Camera>();
        var events = Make("EventSystem", Vector3.zero).AddComponent<EventSystem>();
        Make("Canvas", Vector3.zero).AddComponent<RectTransform>();
        var view = Make("GameView", Vector3.zero);
        var field = Make("PlayField", new Vector3(0, 0, 1));
        field.AddComponent<SpriteRenderer>();
        field.AddComponent<BGSize>()._camera = cam;
        var box = field.AddComponent<BoxCollider2D>();
        // The collider spans exactly the camera's view at the field's depth. With the field at z 1
        // and the camera at z -10, both screen corners are projected 11 units out and subtracted
        // to give the size.
        var depth = field.transform.position.z - cam.transform.position.z;
        box.size = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, cam.pixelHeight, depth))
            - cam.ScreenToWorldPoint(new Vector3(0, 0, depth));
        box.isTrigger = true;
        field.AddComponent<ClickShot>()._eventSystem = events;

        var go = new GameObject("GameManage");
        // Kept inactive while its fields are filled, so activation at the end finds them all set.
        go.SetActive(false);
        var game = go.AddComponent<GameManage>();
        game.tranGameView = view.transform;
        game.picBG = new Material(Shader.Find("Standard")) { name = "BG" };
        var levels = DataModuleManger.GetDataModule<LevelDataModule>();
        for (int id = 1; id <= levels.GetCount(); id++)
        {
            // Filled in level-id order, so index id - 1 holds the texture named after level id's
            // BG.
            game.listTexture.Add(new Texture2D(1, 1) { name = levels.GetItemDataById(id).DataTemp.BG });
        }
        game.UISpriteAtlas = new SpriteAtlas();
        foreach (var star in new[] { "UI_tanqiu_019", "UI_tanqiu_020" })
        {
            // Each star name gets a blank 1x1 sprite in the atlas.
            var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            sprite.name = star;
            game.UISpriteAtlas.Add(sprite);
        }
        go.SetActive(true);
        EngineHost.Step();
        // A second step lets coroutines started in the first frame resume, since a yield waits for
        // a later frame.
        EngineHost.Step();
        return game;
    }

    static GameObject Make(string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        return go;
    }
}
