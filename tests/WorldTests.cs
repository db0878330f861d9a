/*
 * Runs the example's scene in this process and looks at the world's objects directly, after the
 * base constructor has started a run and closed the tutorial. Named and Player look objects up
 * again on each use, so they see objects spawned or removed by the frames run in between. The
 * host's commands advance frames or simulate contact with named objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The run, pick-ups and hazards where the world itself must be looked at: the example's host and scene, in this process.
[Collection("in-process")]
public class WorldTests : InProcessGame
{
    /// <summary>
    /// Play, 31 frames for the run to start, and closing the tutorial happen before each test.
    /// </summary>
    public WorldTests() : base("click Play", "frames 31", "click CloseTutorial") { }

    static GameObject[] Named(string name) => Engine.ActiveObjects().Where(go => go.name == name).ToArray();
    static PlayerController Player => UnityEngine.Object.FindObjectOfType<PlayerController>();

    [Fact]
    public void RunMovesThePlayerCameraBackgroundAndSlope()
    {
        Transform camera = Camera.main.transform;
        float x = Player.transform.position.x, distance = camera.position.x - x;
        int score = ScoreManager.instance.totalScore;
        // A second camera follower is given the player as its target, at a fixed offset, to check
        // that it keeps that offset.
        var follower = new GameObject("Follower").AddComponent<CameraController>(); // its target set as in the inspector
        var offset = new Vector3(-1, 1, -10);
        follower.transform.position = Player.transform.position + offset;
        follower.m_Target = Player.transform;
        host.Run("frames 60");
        // Over 60 frames the player moves about 10 units, the main camera keeps its x distance to
        // three decimals, and the score rises by 2 or 3.
        Assert.InRange(Player.transform.position.x - x, 9.9f, 10.1f);
        Assert.Equal(distance, camera.position.x - Player.transform.position.x, 3);
        Assert.InRange((Player.transform.position + offset - follower.transform.position).magnitude, 0, 0.001f);
        Assert.InRange(ScoreManager.instance.totalScore - score, 2, 3);
        Assert.InRange(Player.skateBoard.transform.rotation.eulerAngles.z, 354f, 356f); // the start's slope: -5°

        host.Run("frames 140");
        Assert.Single(Named("NearLayer(Clone)"));
        Assert.True(Engine.ActiveObjects().Count(go => go.name.StartsWith("Platform") && go.name.EndsWith("(Clone)")) >= 2);

        int grounds = Named("Ground").Length;
        // A SpawnedDestroyer meeting a Ground removes exactly one Ground after a frame.
        host.Run("enter SpawnedDestroyer Ground");
        host.Run("frames 1");
        Assert.Equal(grounds - 1, Named("Ground").Length);
    }

    [Fact]
    public void CavePlatformBringsASpeedBoostAWarningAndRewards()
    {
        var spawn = UnityEngine.Object.FindObjectOfType<SpawnManager>();
        // Spawns platforms, up to 200 times, until a speed boost appears, then checks the objects
        // that come with it.
        for (int i = 0; i < 200 && Named("SpeedBoost(Clone)").Length == 0; i++) spawn.SpawnPlatform();
        Assert.Single(Named("SpeedBoost(Clone)"));
        Assert.Single(Named("Warning(Clone)"));
        Assert.Single(Named("CaveReward(Clone)"));
        Assert.Single(Named("CaveRewardApple(Clone)"));
        Assert.Contains(Engine.ActiveObjects(), go => go.name == "Platform11(Clone)" || go.name == "Platform12(Clone)");
    }

    [Fact]
    public void MagnetDrawsACoinInAndRocksIceAndDropsFall()
    {
        Transform coin = Named("Coin")[0].transform;
        host.Run("enter Magnet");
        // With the magnet picked up, a coin in range is drawn in to under half its distance within
        // five frames.
        host.Run("enter MagnetRange Coin");
        float before = (coin.position - Player.transform.position).magnitude;
        host.Run("frames 5");
        Assert.True((coin.position - Player.transform.position).magnitude < before / 2);

        var rock = Named("Rock")[0].GetComponent<RockDestructor>();
        Transform ice = Named("IceUnit")[0].transform, drop = Named("Drop")[0].transform, bird = Named("Bird")[0].transform;
        float iceY = ice.position.y, dropY = drop.position.y, birdY = bird.position.y;
        host.Run("enter IceUnit");
        host.Run("enter Drop");
        host.Run("enter Bird");
        // After the contacts, 30 frames let the ice and the drop fall and the bird rise more than
        // a unit, and the rock breaks into its parts.
        host.Run("touch Rock");
        host.Run("frames 30");
        Assert.True(ice.position.y < iceY - 1);
        Assert.True(drop.position.y < dropY - 1);
        Assert.True(bird.position.y > birdY + 1);
        Assert.All(rock.rockParts, part => Assert.True(part.gameObject.activeInHierarchy));
        Assert.False(rock.rockMainImage.activeInHierarchy);
        host.Run("frames 240");
        // Unity's overloaded == makes a destroyed component compare equal to null.
        Assert.True(rock == null); // destroyed
    }
}
