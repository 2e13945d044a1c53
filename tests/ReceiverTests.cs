/*
 * Checks that a message sent to the receiver's game object is routed, by the identifier before the
 * pipe, to the success, failure or cancel delegate registered under it. Once a delegate for an
 * identifier has run, that identifier is no longer known.
 */
using System.Collections.Generic;
using Jalsato;
using UnityEngine;
using Xunit;

public class ReceiverTests : Fresh
{
    [Fact]
    public void A_message_reaches_the_callback_its_identifier_names_and_is_dropped_after()
    {
        var got = new List<string>();
        var receiver = JalsatoReceiver.Receiver;
        string first = receiver.AddCallback(json => got.Add("success " + json), json => got.Add("failure " + json), json => got.Add("cancel " + json));
        string second = receiver.AddCallback(json => got.Add("success2 " + json), json => got.Add("failure2 " + json), json => got.Add("cancel2 " + json));
        string third = receiver.AddCallback(json => got.Add("success3 " + json), null, json => got.Add("cancel3 " + json));
        var go = GameObject.Find(receiver.name);

        go.SendMessage("OnFailure", second + "|\"boom\"");
        go.SendMessage("OnSuccess", first + "|[1,2]");
        go.SendMessage("OnCancel", third + "|null");
        // The first identifier was already used by the earlier OnSuccess, so this call adds
        // nothing to the list and only logs the unknown-identifier message checked below.
        go.SendMessage("OnSuccess", first + "|again");

        Assert.Equal(new[] { "failure2 \"boom\"", "success [1,2]", "cancel3 null" }, got);
        Assert.Contains("Unknown callback identifier: " + first, Log);
    }
}
