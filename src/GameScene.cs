public class GameScene : BaseScene
{
    protected override void Init()
    {
        base.Init();
        _sceneType = Define.Scene.Game;
    }

    public override void Clear()
    {

    }
}
