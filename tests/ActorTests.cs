/*
 * Checks ActorControl on actors of the UnityChan and EditorCharacter scenes. Each test calls
 * Play.Launch and Play.Load, takes actors by their path in the scene, calls their methods, then
 * moves time on with Play.Frames. After that it reads animator layer weights and triggers, sprite
 * meshes, materials and active flags. Errors that the scripts log are caught as text through
 * Play.Output. The three actor properties look the object up again on every use, so they follow
 * whichever scene was loaded last.
 */
using System.Linq;
using Anima2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActorTests
{
    static ActorControl Waifu { get { return Play.Get<ActorControl>("Actors/Actor_Me/Waifu"); } }
    static ActorControl Hiroki { get { return Play.Get<ActorControl>("Actors/Actor_Hiroki/HirokiSchool"); } }
    static ActorControl Me { get { return Play.Get<ActorControl>("Me"); } }

    /// <summary>
    /// Builds a button for the actor test panel: a green Image for the colour checks and a child
    /// Text whose label is the value picked. SetTestClothes also reads and rewrites the button's
    /// object name.
    /// </summary>
    static Button TestButton(string name, string label)
    {
        Button b = new GameObject(name).AddComponent<Button>();
        b.gameObject.AddComponent<Image>().color = Color.green;
        Text text = new GameObject("Text").AddComponent<Text>();
        text.text = label;
        text.transform.SetParent(b.transform);
        return b;
    }

    [Fact]
    public void ActorData()
    {
        Play.Launch();
        // The book is cleared before the load, so the book read afterwards comes from loading the
        // scene. The asserts check that both actors hold the very entries of its dicActorsData.
        GlobalVariables.storyBook = null;
        Play.Load("UnityChan");
        Assert.Same(GlobalVariables.storyBook.dicActorsData["Me"], Waifu.myActorData);
        Assert.Same(GlobalVariables.storyBook.dicActorsData["Hiroki"], Hiroki.myActorData);
    }

    [Fact]
    public void ChangeEmotion()
    {
        Play.Launch();
        Play.Load("UnityChan");
        Waifu.ChangeEmotion("Joy");
        Assert.Equal(1, Play.Weight(Waifu, "Neutral"));
        Play.Frames(10);
        Assert.Equal(new[] { 0f, 1f, 1f }, new[] { Play.Weight(Waifu, "Neutral"), Play.Weight(Waifu, "Joy"), Play.Weight(Waifu, "JoyEyes") });
        Assert.Equal(new[] { "Trigger_Joy", "Trigger_JoyEyes", "Trigger_Neutral" }, Waifu.GetComponent<Animator>().triggers);

        // "Angry" has no emotion value. The call logs an error instead of throwing, and Send runs
        // it the way a scene event would.
        string output = Play.Output(() => Play.Send("Actors/Actor_Me/Waifu", "ChangeEmotion", "Angry"));
        Assert.Contains("Error: GetEnumType : _Angry_", output);
    }

    [Fact]
    public void Emotion_CrossfadeCutOffByNextChange()
    {
        Play.Launch();
        Play.Load("UnityChan");
        Waifu.ChangeEmotion("Smile");
        Play.Frames(2);
        float neutralLeft = Play.Weight(Waifu, "Neutral");
        Waifu.ChangeEmotion("Joy");
        Play.Frames(10);
        // The cut-off fade is settled, so the first emotion is out; the one that was coming in fades out.
        Assert.InRange(neutralLeft, 0.1f, 0.9f);
        Assert.Equal(new[] { 0f, 0f, 1f }, new[] { Play.Weight(Waifu, "Neutral"), Play.Weight(Waifu, "Smile"), Play.Weight(Waifu, "Joy") });
    }

    [Fact]
    public void Talk()
    {
        Play.Launch();
        Play.Load("UnityChan");
        Waifu.Talk(true);
        Play.Frames(3);
        // Three frames into the fade the Talk weight lies between 0 and 1. Twenty more frames are
        // enough to reach 1, and twenty after Talk(false) bring it back to 0.
        Assert.InRange(Play.Weight(Waifu, "Talk"), 0.1f, 0.9f);
        Play.Frames(20);
        Assert.Equal(1, Play.Weight(Waifu, "Talk"));
        Waifu.Talk(false);
        Play.Frames(20);
        Assert.Equal(0, Play.Weight(Waifu, "Talk"));
    }

    [Fact]
    public void HandInPocket()
    {
        Play.Launch();
        Play.Load("UnityChan");
        Hiroki.HandInPocket();
        Waifu.HandInPocket();
        // After 70 frames only Hiroki's HandInPocket layer is at 1, while Waifu's stays at 0 after
        // the same call.
        Play.Frames(70);
        Assert.Equal(1, Play.Weight(Hiroki, "HandInPocket"));
        Assert.Equal(0, Play.Weight(Waifu, "HandInPocket"));
    }

    [Fact]
    public void SetClothes()
    {
        Play.Launch();
        Play.Load("EditorCharacter");
        Me.SetClothes("Crimson");
        Assert.Equal("OutfitsFantasyCrimsonForeArmL01", Play.Get<SpriteMeshInstance>("Me/SpriteMeshes/Body/OUTFIT_ForeArmL01Front").spriteMesh.name);
        Assert.Equal("OutfitsFantasyCrimsonForeArmL01", Play.Get<SpriteMeshInstance>("Me/SpriteMeshes/Body/OUTFIT_ForeArmL01Back").spriteMesh.name);

        // A part that is missing is logged, and the parts after it still change.
        Scenes.Find("Me/SpriteMeshes/Body/OUTFIT_Body").name = "Lost";
        string output = Play.Output(() => Me.SetClothes("Hazel"));
        Assert.Contains("Error: SetClothesPart( Body, Hazel)", output);
        Assert.Equal("OutfitsFantasyHazelPauldronL", Play.Get<SpriteMeshInstance>("Me/SpriteMeshes/Body/OUTFIT_PauldronL").spriteMesh.name);
    }

    [Fact]
    public void Looks()
    {
        Play.Launch();
        Play.Load("EditorCharacter");
        Me.SetHair(new HairType("9", "HairBack01", "HairFront03", "HairSide01"));
        // Of the seven hair pieces, only the three named in the HairType are left active.
        Assert.Equal(new[] { "HairBack01", "HairFront03", "HairSide01" },
            new[] { "HairBack01", "HairBack02", "HairBack03", "HairFront01", "HairFront02", "HairFront03", "HairSide01" }
                .Where(h => Scenes.Find("Me/SpriteMeshes/" + h).activeSelf));

        Me.SetHairColor(new MyColor("9", 255, 0, 0, "vivid"));
        foreach (string piece in new[] { "HairBack02", "HairSide01", "ACC_CatEars/ACC_CatEarL", "ACC_CatEars/ACC_CatEarR" })
        {
            SpriteMeshInstance mesh = Play.Get<SpriteMeshInstance>("Me/SpriteMeshes/" + piece);
            Assert.Equal(Color.red, mesh.color);
            Assert.Same(Me.hairVivid, mesh.sharedMaterial);
        }
        // A "vivid" colour puts hairVivid on the hair meshes, and a "soft" one puts hairHard on
        // them.
        Me.SetHairColor(new MyColor("9", 0, 0, 255, "soft"));
        Assert.Same(Me.hairHard, Play.Get<SpriteMeshInstance>("Me/SpriteMeshes/HairBack02").sharedMaterial);

        Me.SetAccessories(new HairAccessories("9", "CatEars"));
        Assert.True(Scenes.Find("Me/SpriteMeshes/ACC_CatEars").activeSelf);
        Assert.False(Scenes.Find("Me/SpriteMeshes/ACC_hair_front_02_hairclips").activeSelf);

        Me.SetEyeColor(Color.green);
        Assert.Equal(Color.green, Me.eyeLeft.material.color);
        Assert.Equal(Color.green, Me.eyeRight.material.color);
        // SetEyeColor changes each eye renderer's own material copy. The shared material keeps its
        // colour.
        Assert.NotEqual(Color.green, Me.eyeLeft.sharedMaterial.color);
    }

    [Fact]
    public void SetRealClothesActorMe()
    {
        Play.Launch();
        Play.Load("EditorCharacter");
        Me.SetRealClothesActorMe("Casual");
        Assert.Equal("OutfitsFantasyCasualBody", Play.Get<SpriteMeshInstance>("Me/SpriteMeshes/Body/OUTFIT_Body").spriteMesh.name);
        Me.SetRealClothesActorMe("Party");
        // "Party" gives the School body and also turns the hairclips on.
        Assert.Equal("OutfitsFantasySchoolBody", Play.Get<SpriteMeshInstance>("Me/SpriteMeshes/Body/OUTFIT_Body").spriteMesh.name);
        Assert.True(Scenes.Find("Me/SpriteMeshes/ACC_hair_front_02_hairclips").activeSelf);
    }

    [Fact]
    public void TestActorPanel()
    {
        Play.Launch();
        Play.Load("UnityChan");
        ActorControl waifu = Waifu, hiroki = Hiroki;
        waifu.SetTestActor();
        hiroki.SetTestActor();
        Assert.False(waifu.gameObject.activeSelf);
        // The second SetTestActor hides Waifu and makes Hiroki the test actor. SetTestEmo called
        // on Waifu below therefore changes Hiroki.
        Assert.Same(hiroki, ActorControl.tempTestActor);

        waifu.SetTestEmo(TestButton("Emo", "Smile"));
        Play.Frames(10);
        Assert.Equal(1, Play.Weight(hiroki, "Smile"));
        Assert.Contains("Error: Emotion : Angry : doesnt exist!!!", Play.Output(() => waifu.SetTestEmo(TestButton("Emo", "Angry"))));

        Button clothes = TestButton("5", "");
        hiroki.SetTestClothes(clothes);
        hiroki.SetTestClothes(clothes);
        // The button's name holds a number that changes with each press. Starting from 5, two
        // presses give 1 with the Casual body, and a third gives the Crimson body.
        Assert.Equal("1", clothes.name);
        Assert.Equal("OutfitsFantasyCasualBody", Play.Get<SpriteMeshInstance>("Actors/Actor_Hiroki/HirokiSchool/SpriteMeshes/Body/OUTFIT_Body").spriteMesh.name);
        hiroki.SetTestClothes(clothes);
        Assert.Equal("OutfitsFantasyCrimsonBody", Play.Get<SpriteMeshInstance>("Actors/Actor_Hiroki/HirokiSchool/SpriteMeshes/Body/OUTFIT_Body").spriteMesh.name);

        Button talk = TestButton("Talk", "");
        hiroki.TestTalk(talk);
        Play.Frames(20);
        Assert.True(hiroki.isTalk);
        // The button turns red while the actor talks and green once talking stops.
        Assert.Equal(Color.red, talk.image.color);
        Assert.Equal(1, Play.Weight(hiroki, "Talk"));
        hiroki.TestTalk(talk);
        Play.Frames(20);
        Assert.Equal(Color.green, talk.image.color);
        Assert.Equal(0, Play.Weight(hiroki, "Talk"));

        hiroki.isTalk = true;
        // RefreshTalk applies an isTalk that was set directly, without a button.
        hiroki.RefreshTalk();
        Play.Frames(20);
        Assert.Equal(1, Play.Weight(hiroki, "Talk"));
    }

    [Fact]
    public void ResetLocalPosition()
    {
        Play.Launch();
        Play.Load("UnityChan");
        Waifu.transform.localPosition = new Vector3(3f, 4f, 0f);
        Waifu.ResetLocalPosition();
        Assert.Equal(Vector3.zero, Waifu.transform.localPosition);
    }
}
