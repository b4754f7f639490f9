/*
 * Reaches single branches through the statically imported GameplayTests helpers, mostly by setting
 * the electron counter or moving objects directly instead of playing up to that state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameplayTests;

/// <summary>The rules and branches that the gameplay rests on.</summary>
public class RuleTests {

    [Fact]
    public void TheCountForcesTheFormAboveAndBelowFour() {
        PlayerController player = Level();
        // Five is above four, so one frame forces Andrew; three forces Katie, and G then cannot
        // switch away from her.
        player._electronCounter = 5;
        Play("wait");
        Assert.False(player.isKatie);
        player._electronCounter = 3;
        Play("wait");
        Assert.True(player.isKatie);
        Play("g", "wait");
        Assert.True(player.isKatie);
    }

    [Fact]
    public void TheExtraJumpIsKatiesAfterALedgeOrInAJumpZone() {
        PlayerController player = Level();
        player._electronCounter = 5;
        // Forced to Andrew by a count of five, the second jump gives no lift: the player is
        // falling and no double-jump clip plays.
        Play("wait", "jump", "20 wait", "jump", "5 wait");
        Assert.False(player.isKatie);
        Assert.True(player.playerRigidbody.velocity.y < 0);
        Assert.False(Played("double jump"));

        player = Level();
        // Walked off a ledge at x = 12, Katie falls below 1.4 and still has her air jump, which
        // plays only "double jump".
        MoveTo(player, 12, 1.5f);
        Play("5 wait", "25 right");
        Assert.True(player.transform.position.y < 1.4f);
        Play("jump", "wait");
        Assert.True(player.playerRigidbody.velocity.y > 5);
        Assert.Equal(new[] { "double jump" }, AudioSource.played.Select(c => c.name));

        player = Level();
        MoveTo(player, 18, 0.5f);
        // At x = 18 a further air jump is granted, so two double jumps sound.
        Play("jump", "5 wait", "jump", "5 wait", "jump", "wait");
        Assert.True(player.playerRigidbody.velocity.y > 5);
        Assert.Equal(2, AudioSource.played.Count(c => c.name == "double jump"));
    }

    [Fact]
    public void FiringWithAnEmptyStackFiresNothingLater() {
        PlayerController player = Level();
        // The counter says four but the stack is empty, so the shot as Andrew has no electron and
        // plays no "shoot".
        player._electronCounter = 4;
        Play("g", "fire 600 300", "wait");
        Assert.False(player.isKatie);
        Assert.False(Played("shoot"));
        Play("30 right", "10 wait");
        Assert.Equal(player._electronCounter - 4, player.electronStack.Count);
        Assert.NotEmpty(player.electronStack);
        Assert.False(Played("shoot"));
    }

    [Fact]
    public void TheEnemyPatrolsFarAwayJumpsToAHigherPlayerAndDiesBackToItsCentre() {
        PlayerController player = Level();
        EnemyScript enemy = Get<EnemyScript>("Enemy");
        MoveTo(player, 33, 0.5f);
        Play("50 wait");
        Assert.Equal(EnemyScript.enemyStates.PATROLE, enemy.enemyState);
        // Deeper in the turn band at a patrol end than one step, it turns back once and leaves it.
        float end = Field<Vector3>(enemy, "startPosition").x + enemy.patroleDistance / 2;
        MoveTo(enemy, end - 0.25f, 0.5f);
        Play("20 wait");
        Assert.True(enemy.transform.position.x < end - 1);
        MoveTo(player, 36, 1.5f);
        bool jumped = false;
        // JUMP may last only a few frames, so the state is sampled every frame and ORed instead of
        // checked once.
        for (int i = 0; i < 60; i++) {
            Play("wait");
            jumped |= enemy.enemyState == EnemyScript.enemyStates.JUMP;
        }
        Assert.True(jumped);
        MoveTo(enemy, 49, 0.5f);
        Play("wait");
        Assert.Equal(44, enemy.transform.position.x, 0);
    }

    [Fact]
    public void TheCylinderStandsFiresOnlyInRangeAndAMissGoesBack() {
        PlayerController player = WithEight();
        EnemyScript cylinder = Get<EnemyScript>("Cylinder");
        Stack<ElektronController> stack = Field<Stack<ElektronController>>(cylinder, "_electronStack");
        MoveTo(player, 47, 0.5f);
        Play("100 wait", FireAt(55, 0.5f), "150 wait");
        Assert.Single(stack);
        Assert.Equal(EnemyScript.enemyStates.STANDING, cylinder.enemyState);
        Assert.Equal(55, cylinder.transform.position.x, 1);
        // At (51, 4) the cylinder fires its caught electron within one frame; back at 47, the
        // missed shot returns within seventy frames while the count stays 7.
        MoveTo(player, 51, 4);
        Play("wait");
        Assert.Empty(stack);
        MoveTo(player, 47, 0.5f);
        Play("70 wait");
        Assert.Single(stack);
        Assert.Equal(7, player._electronCounter);
    }
}
