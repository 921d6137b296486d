using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void PlayerMovesAtBuffedSpeedWithAccelerationAndDeceleration()
    {
        NumericBuff faster = Numeric(NumericBuff.NumericBuffType.Multiplicative, 2f);
        faster.active = true;
        GameObject player = Player(Vector3.zero, Float(3f, faster));
        player.SetActive(true);
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();

        Input.SetAxis("Horizontal", 1f);
        Engine.Step(3);
        Assert.InRange(body.velocity.x, 0.1f, 5.9f);
        Engine.Step(30);
        Assert.Equal(6f, body.velocity.x, 3);
        Assert.True(player.transform.position.x > 2f);

        Input.SetAxis("Horizontal", 0f);
        Engine.Step(3);
        Assert.InRange(body.velocity.x, 0.1f, 5.9f);
        Engine.Step(30);
        Assert.Equal(0f, body.velocity.magnitude, 3);
    }
}
