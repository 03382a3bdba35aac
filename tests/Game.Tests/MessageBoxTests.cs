/*
 * Opens the mechanic's yes/no message box on a fresh run, checks the mechanic shows, then clicks
 * No and expects it closed with a no.
 */
using System;
using UnityEngine;
using Xunit;

public class MessageBoxTests
{
    [Fact]
    public void TheMechanicsYesNoBoxShowsHimAndClosesOnNoWithNoForAnswer()
    {
        Run.New();
        MessageBox.ShowMechanicYesNo("Sell fuel?");
        Assert.True(GameObject.Find("MessageBoxMechanic").activeInHierarchy);
        GameObject.Find("MessageBoxNo").SendMessage("Click");
        Assert.False(MessageBox.IsOpen());
        Assert.False(MessageBox.yes);
    }
}
