using System;
using UnityEngine;
using Xunit;

public class MessageBoxTests
{
    [Fact]
    public void AYesNoBoxWaitsForTheAnswerAndKeepsIt()
    {
        Run.New();

        MessageBox.ShowMechanicYesNo("Sell fuel?");
        Assert.True(MessageBox.IsOpen());
        Assert.Equal("Sell fuel?", GameObject.Find("MessageBox").GetComponent<TextMesh>().text);
        Assert.True(GameObject.Find("MessageBoxMechanic").activeInHierarchy);
        GameObject.Find("MessageBoxYes").SendMessage("Click");
        Assert.False(MessageBox.IsOpen());
        Assert.True(MessageBox.yes);

        MessageBox.ShowYesNo("Delete?");
        Assert.False(MessageBox.yes);
        GameObject.Find("MessageBoxNo").SendMessage("Click");
        Assert.False(MessageBox.IsOpen());
        Assert.False(MessageBox.yes);
    }
}
