// Job 17: the trailer scene: the camera dollies toward the purgatory eye; the auto-flying ship grows in, then boosts up.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TrailerTests
{
    [Fact]
    public void TrailerCameraDolliesForwardAndTheAutoShipGrowsInThenBoostsUp()
    {
        TestWorld.Start();
        Scenes.RegisterAll();
        SceneManager.LoadScene("Trailer");
        Engine.Run(2f);

        // 0.15 units every 0.05 s: about 3 units a second on the centre line.
        Assert.InRange(Camera.main.transform.position.z, -10f + 5.5f, -10f + 6.2f);
        PlayerAuto ship = Object.FindObjectOfType<PlayerAuto>();
        Assert.True(ship.transform.localScale == Vector3.one);
        Assert.Equal(2.1f, ship.GetComponent<Rigidbody2D>().velocity.y, 3);
    }
}
