/*
 * Drives the character editor scene. Its pickers are built from the book's hair, accessory, colour
 * and eye entries, and changing a snap page or sending a picker message dresses the Me actor. Only
 * confirming the avatar saves the choices. Tests set or change state, reload the scene with
 * Play.Load, and read back the objects under Canvas and Me by path.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// Looked up anew on each use, because every Play.Load replaces the scene's objects.
    /// </summary>
    static ActorControl Me { get { return Play.Get<ActorControl>("Me"); } }

    static string[] Names(string list)
    {
        return Scenes.Find(list).transform.Cast<Transform>().Select(t => t.name).ToArray();
    }

    /// <summary>
    /// Reads the Text on each direct child, not on a nested label.
    /// </summary>
    static string[] Labels(string list)
    {
        return Scenes.Find(list).transform.Cast<Transform>().Select(t => t.GetComponent<Text>().text).ToArray();
    }

    [Fact]
    public void EditorOpening()
    {
        Play.Launch();
        Play.Load("EditorCharacter");
        // Items are named by key starting at 0, while their labels count from 1.
        Assert.Equal(new[] { "0", "1", "2" }, Names("Canvas/HairType/List"));
        Assert.Equal(new[] { "1", "2", "3" }, Labels("Canvas/HairType/List"));
        Assert.Equal(new[] { "X", "1", "2" }, Labels("Canvas/HairAccessories/List"));
        // Colours come in pairs, one list item for two swatches.
        Transform pair = Scenes.Find("Canvas/HairColor/List").transform.GetChild(1);
        Assert.Equal(new[] { "2", "3" }, new[] { pair.GetChild(0).name, pair.GetChild(1).GetChild(0).name });
        Image swatch = pair.GetChild(1).GetChild(0).GetComponent<Image>();
        // The swatch takes the colour of key 3 on a material of its own, so tinting the swatch
        // leaves Me's hair material unchanged.
        Assert.Equal(GlobalVariables.storyBook.GetHairColor("3").col, swatch.color);
        Assert.Equal(swatch.color, swatch.material.color);
        Assert.NotSame(Me.hairVivid, swatch.material);
        Assert.Equal(new[] { "0", "1" }, Names("Canvas/EyeColor/List/Item_00"));
        Assert.True(Play.Get<Animator>("Canvas/InsertName").gameObject.activeSelf);
        Assert.Contains("Open", Play.Get<Animator>("Canvas/InsertName").triggers);
        Assert.False(Scenes.Find("Canvas/Reset").activeSelf);
        // Ten frames of play let the editor's Smile layer reach full weight.
        Play.Frames(10);
        Assert.Equal(1, Play.Weight(Me, "Smile"));

        // A saved avatar is put on Me, and the snaps are paged to it.
        GlobalVariables.SetAvatartHairType("2");
        GlobalVariables.SetAvatartClothesType("3");
        GlobalVariables.SetAvatartHairAccessories("2");
        GlobalVariables.SetMyAvatartName("Suki");
        // The reload reads the saved keys: hair type 2 shows HairBack02, and a saved name keeps
        // the name prompt hidden.
        Play.Load("EditorCharacter");
        Assert.True(Scenes.Find("Me/SpriteMeshes/HairBack02").activeSelf);
        Assert.Equal("Suki", Play.Get<Text>("Canvas/AvatarName").text);
        Assert.False(Scenes.Find("Canvas/InsertName").activeSelf);
        // The page is read after five frames have run; by then the hair-type snap shows the saved
        // key 2 and the saved accessory is on.
        Play.Frames(5);
        Assert.Equal(2, Play.Get<EditorChapterManager>("Canvas").pageHairType);
        Assert.True(Scenes.Find("Me/SpriteMeshes/ACC_CatEars").activeSelf);

        // An odd number of hair colours: the last item holds one swatch, and the pickers after it are built.
        GlobalVariables.storyBook.dicColorHair.Remove("3");
        Play.Load("EditorCharacter");
        pair = Scenes.Find("Canvas/HairColor/List").transform.GetChild(1);
        Assert.Equal(new[] { true, false }, new[] { pair.GetChild(0).gameObject.activeSelf, pair.GetChild(1).gameObject.activeSelf });
        Assert.Equal("2", pair.GetChild(0).name);
        Assert.Equal(new[] { "0", "1" }, Names("Canvas/EyeColor/List/Item_00"));
    }

    [Fact]
    public void EditorChoosing()
    {
        Play.Launch();
        Play.Load("EditorCharacter");
        // Page 1 of the hair type selects key 1, whose side piece in the book is HairSide01.
        Play.Get<ScrollSnap>("Canvas/HairType").ChangePage(1);
        Assert.True(Scenes.Find("Me/SpriteMeshes/HairSide01").activeSelf);
        // Page 5 is the sixth clothes type, Hazel, which swaps the outfit body mesh.
        Play.Get<ScrollSnap>("Canvas/ClothesType").ChangePage(5);
        Assert.Equal("OutfitsFantasyHazelBody", Play.Get<Anima2D.SpriteMeshInstance>("Me/SpriteMeshes/Body/OUTFIT_Body").spriteMesh.name);
        Play.Get<ScrollSnap>("Canvas/HairAccessories").ChangePage(2);
        Assert.True(Scenes.Find("Me/SpriteMeshes/ACC_CatEars").activeSelf);

        Transform pair = Scenes.Find("Canvas/HairColor/List").transform.GetChild(1);
        // The picker message receives the swatch object itself, and that object's name, 3, is the
        // colour key applied to the hair.
        Play.Send("Canvas", "ColorPickerHair", pair.GetChild(1).GetChild(0).gameObject);
        Assert.Equal(GlobalVariables.storyBook.GetHairColor("3").col, Play.Get<Anima2D.SpriteMeshInstance>("Me/SpriteMeshes/HairBack01").color);
        Play.Send("Canvas", "ColorPickerEye", Scenes.Find("Canvas/EyeColor/List/Item_00/1/1"));
        Assert.Equal(GlobalVariables.storyBook.GetEyeColor("1").col, Me.eyeLeft.material.color);
    }

    [Fact]
    public void EditorSave()
    {
        Play.Launch();
        Play.Load("EditorCharacter");
        Play.Get<ScrollSnap>("Canvas/HairType").ChangePage(1);
        Play.Send("Canvas", "ColorPickerEye", Scenes.Find("Canvas/EyeColor/List/Item_00/1/1"));
        // Reloading before SetAllParamOK leaves the saved hair type at 0, so changes stay in the
        // scene until they are confirmed.
        Play.Load("EditorCharacter");
        Assert.Equal("0", GlobalVariables.GetAvatartHairTypeKey());

        Play.Get<ScrollSnap>("Canvas/HairType").ChangePage(1);
        Play.Send("Canvas", "ColorPickerEye", Scenes.Find("Canvas/EyeColor/List/Item_00/1/1"));
        Play.Get<Text>("Canvas/InputAvatarName").text = "Suki";
        Play.Send("Canvas", "SetMyAvatarName", Scenes.Find("Canvas/InputAvatarName"));
        // Confirming saves the keys and the name and plays Joy, which reaches full weight after
        // ten frames.
        Play.Send("Canvas", "SetAllParamOK");
        Assert.Equal("Suki", Play.Get<Text>("Canvas/AvatarName").text);
        Play.Frames(10);
        Assert.Equal(1, Play.Weight(Me, "Joy"));
        // The keys are read in this order: hair type, hair colour, eye colour, clothes,
        // accessories.
        Play.Launch(true);
        Assert.Equal(new[] { "1", "0", "1", "0", "0" }, new[] { GlobalVariables.GetAvatartHairTypeKey(), GlobalVariables.GetAvatartHairColorKey(),
            GlobalVariables.GetAvatartEyeColorKey(), GlobalVariables.GetAvatartClothesTypeKey(), GlobalVariables.GetAvatartHairAccessoriesKey() });
        Assert.Equal("Suki", GlobalVariables.strMyAvatarName);
    }
}
