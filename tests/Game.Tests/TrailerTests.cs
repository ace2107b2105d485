// Job 17: the trailer tools from their own start: the camera dolly toward the purgatory eye, the blink, the auto-flying ship.
using UnityEngine;
using Xunit;

public class TrailerTests
{
    [Fact]
    public void TheTrailerCameraDolliesForwardOnTheCentreLineTowardTheEyeThatBlinks()
    {
        TestWorld.Start();
        TrailerPurgatoryEye eye = null;
        TrailerCameraZoom zoom = null;
        Engine.Build(() =>
        {
            eye = Prefabs.Scene<TrailerPurgatoryEye>("Purgatory Eye", new Vector3(0, 0, 20f));
            Prefabs.Add<TrailerPurgatoryBase>(Prefabs.Scene<SpriteRenderer>("Purgatory Base", new Vector3(0, -1f, 20f)).gameObject);
            Camera camera = Scenes.MainCamera();
            camera.transform.position = new Vector3(0.5f, 0.2f, -10f);
            zoom = Prefabs.Add<TrailerCameraZoom>(camera.gameObject);
            zoom.eye = eye;
        });

        // 0.15 units every 0.05 s: about 3 units a second, x and y pinned to 0.
        Engine.Run(2f);
        Vector3 at = zoom.transform.position;
        Assert.Equal((0f, 0f), (at.x, at.y));
        Assert.InRange(at.z, -10f + 5.5f, -10f + 6.2f);

        Animator animator = eye.GetComponent<Animator>();
        Assert.False(animator.GetBool("isBlinking"));
        zoom.eye.Blink();
        Assert.True(animator.GetBool("isBlinking"));
    }

    [Fact]
    public void TheAutoShipGrowsInThenBoostsForward()
    {
        TestWorld.Start();
        PlayerAuto ship = null;
        Engine.Build(() =>
        {
            ship = Prefabs.Scene<PlayerAuto>("Alvevia Auto", new Vector3(0, -1.5f), null, null, typeof(Rigidbody2D));
            ship.GetComponent<Rigidbody2D>().gravityScale = 0;
            ship.transform.localScale = Vector3.zero;
        });
        Rigidbody2D body = ship.GetComponent<Rigidbody2D>();

        // A small push, growing to full size in 40 steps, then after 1 s a push 20 times stronger.
        Engine.Run(0.5f);
        Assert.Equal(0.1f, body.velocity.y, 3);
        Assert.True(ship.transform.localScale.x > 0.2f && ship.transform.localScale.x < 1f);
        Assert.True(Engine.RunUntil(() => ship.transform.localScale == Vector3.one, 1f));
        Assert.True(Engine.RunUntil(() => body.velocity.y > 2f, 1.2f));
        Assert.Equal(2.1f, body.velocity.y, 3);
        Assert.True(ship.transform.position.y > -1.5f);
    }
}
