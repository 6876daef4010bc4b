// Shared start for the tests: a fresh engine, empty PlayerPrefs, the host's tables, and its commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest {

	protected GameTest() {
		Engine.Reset();
		FreshStatics();
		PlayerPrefs.DeleteAll();
		Host.Setup();
		// a fresh start: the purchase managers of earlier tests, gone with their engine, stop hearing the biller
		foreach (string e in new[] { "onBillerReady", "onPurchaseComplete", "onPurchaseFailed" }) {
			// A field-like event lives in a private static field of its own name; setting that
			// field to null drops all its handlers.
			typeof(Unibiller).GetField(e, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}
		foreach (List<string> calls in new[] { GA.Calls, DataspinController.Calls, AdManager.Calls, GPSController.Calls, AndroidSocialGate.Calls, Unibiller.Calls }) {
			calls.Clear();
		}
	}

	// as in a fresh process, the game's statics back to their first values: its class constructors run again
	// (reflection won't rerun one; a call emitted to it does)
	protected static void FreshStatics() {
		// Open generic types cannot run an initializer, so they are skipped.
		foreach (Type t in typeof(GameController).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && t.TypeInitializer != null)) {
			// Owned by t with visibility checks off, so it may call the private initializer.
			DynamicMethod rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, t, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}
	}

	// host commands, one a line, as the example input file has them
	protected static void Play(params string[] commands) {
		foreach (string command in commands) {
			Host.Execute(command);
		}
		// Checked once after all commands, so an exception from any of them fails the test.
		Assert.Empty(Engine.Exceptions);
	}

	// the start: splash, the language popup on a first run, the main menu
	protected static void StartToMainMenu() {
		Engine.LoadScene("splash");
		Play("wait 2", "send LangPopupController SetLang en", "wait 1");
		Assert.Equal("main_menu", Application.loadedLevelName);
	}

	protected static T Find<T>() where T : Component {
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).OfType<T>().FirstOrDefault();
	}
}
