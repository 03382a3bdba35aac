/*
 * Runs the step-by-step player tutorial as a shared static step number that two coroutines advance
 * by polling game state every 0.1 s. Start picks TutorialMission when a mission is running and
 * TutorialBase in the base menu, and each first resets the step from Player.finishedMissions. In
 * missions, Show turns the step into an on-screen hint. In the base, each step shows a MessageBox
 * once, guarded by the static showInfo flag. Other code reads the step through IsFinished,
 * ShowPlanesShop and ShowPilots, and moves it through StepFinished, AfterPurchasedFreePlane and
 * SkipTutorial.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Current tutorial step. It is static, so it is shared by every Tutorial instance and kept
	/// across scenes; values of 100 and above count as finished.
	/// </summary>
	private static int step;
	/// <summary>
	/// Kills counted in the current mission. Start zeroes it, and mission steps 3 to 6 compare it
	/// with 1 and 2.
	/// </summary>
	public static int destroyedEnemyPlanesCount = 0;
	/// <summary>
	/// True while the current base step's MessageBox has not yet been shown. Steps clear it after
	/// showing their box and set it again when they move on, so each box appears once per step.
	/// </summary>
	private static bool showInfo = true;
	/// <summary>
	/// Last step Show acted on. Starting at -1 makes the first Show call always run.
	/// </summary>
	private int lastShow = -1;
	//UI
	public GameObject learnWindow;
	public GameObject upgradeWindow;
	public GameObject trainWindow;
	private float heading;
	private PlaneBody myPlane;
	/// <summary>
	/// Pilot count taken when TutorialBase starts; step 57 advances once the player has hired
	/// beyond it.
	/// </summary>
	private int pilotsCount;

	//---------------------------------------------------------------------------

	public static int GetStep ()
	{
		return step;
	}

	/// <summary>
	/// Every step change goes through here, including the enum overload and the next and previous
	/// helpers.
	/// </summary>
	public static void SetStep (int s)
	{
		step = s;
		Log( "Tutorial.SetStep=" + (eTutorial)step );
	}

	public static void SetStep (eTutorial s)
	{
		SetStep( (int)s );
	}

	public static void SetNextStep ()
	{
		SetStep( step + 1 );
	}

	public static void SetPrevStep ()
	{
		SetStep( step - 1 );
	}

	public static bool IsFinished ()
	{
		return step >= 100;
	}

	/// <summary>
	/// Makes sure the player can continue without the tutorial: adds 100 gold if they own fewer
	/// than 3 non-premium planes, raises finished missions to at least 3, and jumps to the end of
	/// the base tutorial.
	/// </summary>
	public static void SkipTutorial ()
	{
		if( Player.GetNonPremiumPlanesCount() < 3 )
			Player.AddGold( 100 );
		if( Player.finishedMissions < 3 )
			Player.finishedMissions = 3;
		SetStep( eTutorial.endTutorialBase );
	}

	public static void Log (
		string msg
	)
	{
	}

	/// <summary>
	/// The planes shop is available from step 56 on, except while steps 62 and 63 are active.
	/// </summary>
	public static bool ShowPlanesShop ()
	{
		if( step == 62 || step == 63 )
			return false;
		return step >= 56;
	}

	/// <summary>
	/// Advances only once the player owns more than 2 non-premium planes; step 56 in TutorialBase
	/// checks the same condition.
	/// </summary>
	public static void AfterPurchasedFreePlane ()
	{
		if( Player.GetNonPremiumPlanesCount() > 2 ) {
			SetNextStep();
			showInfo = true;
		}
	}

	//----------------------------------------------------		Start
	public IEnumerator Start ()
	{
		// Kills are reset on every scene load, so the kill thresholds in TutorialMission count
		// only this mission.
		destroyedEnemyPlanesCount = 0;

		// Waits 15 frames before choosing a coroutine.
		for( int i=0; i<15; i++ )
			yield return null;

		if( Mission.on )
			StartCoroutine( TutorialMission() ); else
			StartCoroutine( TutorialBase() );
	}

	/// <summary>
	/// Puts the player on the first step of the mission tutorial that matches their completed
	/// missions, 0, 1 or 2. With any other count the step is left unchanged.
	/// </summary>
	private void ResetTutorialMission ()
	{
		if( IsFinished() )
			return;

		if( Player.finishedMissions == 0 ) {
			SetStep( eTutorial.activateSteering );
			return;
		}
		if( Player.finishedMissions == 1 ) {
			SetStep( eTutorial.activateSteering2 );
			return;
		}
		if( Player.finishedMissions == 2 ) {
			SetStep( eTutorial.activateSteering3 );
			return;
		}
	}

	/// <summary>
	/// Called every loop pass but acts only when the step has changed, so each hint is set once per
	/// step. Step 1 picks its text from the input device; other steps use a translation keyed by
	/// the step number if one exists.
	/// </summary>
	private void Show ()
	{
		if( step == lastShow )
			return;
		lastShow = step;

		if( step == 1 ) {
			// Order matters: a joystick driving the UI wins, then setups with no accelerometer or
			// running in the editor (mouse or console text), then the virtual joystick option,
			// then the default text.
			if( ControllerInput.HaveUIInputFromJoystick() ) {
				Message.Show( Trl.Get( "tTutorial_Joystick_1" ) );
			} else if( !Platform.haveAccelerometer || Platform.editor ) {
				if( !Platform.console && ControllerInput.HaveAttachedMouseWithMappedFlySteering() ) {
					Message.Show( Trl.Get( "tTutorial_PC_1" ) );
				} else if( Platform.console ) {
					Message.Show( Trl.Get( "tTutorial_Joystick_1" ) );
				} else {
					Message.Show( Trl.Get( "tTutorial_PC_1" ) );
				}
			} else if( MUI_data.Get( eCheck.virtualJoystick ) ) {
				Message.Show( Trl.Get( "tTutorial_vj_1" ) );
			} else {
				Message.Show( Trl.Get( "tTutorial_1" ) );
			}
		} else if( Trl.Has( "tTutorial_" + step ) ) {
			Message.Show( Trl.Get( "tTutorial_" + step ) );
		} else if( !((step == 0 || step == 19 || step == 39) && !PlaneSteering.steeringEnabled) ) {
			Message.Hide();
		}
	}

	//---------------------------------------------------------------------------
	//	tutorial for first mission
	public IEnumerator TutorialMission ()
	{
		// Steps above 60 belong to the base tutorial, so the mission tutorial does nothing.
		if( step > 60 )
			yield break;

		Log( "TutorialMission - Tutorial.step: " + (eTutorial)step );
		ResetTutorialMission();

		while( true ) {

			Show();

			switch( step ) {
			case 0 :
				if( PlaneSteering.steeringEnabled ) {
					SetNextStep();
					heading = PlaneSteering.GetPlane().heading;
				}
				break;
			case 1:
				// Advances after the plane has turned more than 45 degrees from the heading saved
				// at step 0.
				if( Mathf.Abs( heading - PlaneSteering.GetPlane().heading ) > 45 )
					SetNextStep();
				break;

			case 2:
				// The distance is compared squared: 490000 is 700 squared, so the step advances
				// when an enemy air hull comes within 700.
				if( HullManager.GetNearestEnemyAirHullDistSqr( PlaneSteering.GetPlane().hull ) < 490000f ) {
					SetNextStep();
				}
				break;
			case 3:
				if( PlaneSteering.IsAiming() || destroyedEnemyPlanesCount > 0 ) {
					SetNextStep();
				}
				break;

			// Steps 3 to 6 bounce between "aim" and "shoot": releasing aim goes back one step, and
			// a first kill (then a second) moves on, even without aiming.
			case 4:
				if( destroyedEnemyPlanesCount > 0 ) {
					SetNextStep();
				} else if( !PlaneSteering.IsAiming() ) {
					SetPrevStep();
				}
				break;

			case 5:
				if( PlaneSteering.IsAiming() || destroyedEnemyPlanesCount > 1 ) {
					SetNextStep();
				}
				break;

			case 6:
				if( destroyedEnemyPlanesCount > 1 ) {
					SetNextStep();
				} else if( !PlaneSteering.IsAiming() ) {
					SetPrevStep();
				}
				break;

			case 19:
				if( PlaneSteering.steeringEnabled )
					SetNextStep();
				break;
			case 20:
				// Waits 1 s, advances to 21, then holds for another 6 s before polling again.
				yield return new WaitForSeconds( 1f );
				Show();
				SetNextStep();
				yield return new WaitForSeconds( 6f );
				break;
			case 21:
				// If the primary objective is already complete, bombing hints are skipped.
				if( Mission.instance != null && Mission.instance.primaryCompleted ) {
					SetStep( eTutorial.bombingDone );
                    break;
                }

				if( PlaneSteering.IsBombMode() ) {
					SetNextStep();
				}
				break;
			case 22:
				if( Mission.instance != null && Mission.instance.primaryCompleted ) {
					SetStep( eTutorial.bombingDone );
                    break;
                }

				if( !PlaneSteering.IsBombMode() ) {
					SetPrevStep();
				}
				// While the player is in bomb mode, adds one bomb per pass until the bay holds 2,
				// so the player keeps bombs to practise with.
				if( PlaneSteering.bombBay != null && PlaneSteering.bombBay.bombs < 2 )
					PlaneSteering.bombBay.bombs = PlaneSteering.bombBay.bombs + 1;
				break;
			case 39:
				if( PlaneSteering.steeringEnabled ) {
					SetNextStep();
					myPlane = PlaneSteering.GetPlane();
				}
				break;
			case 40:
				// A change of plane skips step 41 and goes straight to 42.
				if( myPlane != PlaneSteering.GetPlane() ) {
					myPlane = PlaneSteering.GetPlane();
					SetStep( step + 2 );
				}
				break;
			case 42:
				// Steps 42 and 43 advance on their own: Show has already set this step's text, so
				// it stays about 10 s for 42 and 15 s for 43.
				SetNextStep();
				yield return new WaitForSeconds( 10f );
				break;

			case 43:
				SetNextStep();
				yield return new WaitForSeconds( 15f );
				break;

			default:
				break;
			}

			yield return new WaitForSeconds( 0.1f );
		}
	}

	/// <summary>
	/// Queues the opening radio lines for the first two missions and returns whether any were
	/// queued.
	/// </summary>
	public static bool RadioOnMissionStart ()
	{
		if( Player.finishedMissions == 0 ) {
			Radio.MessageT( "Tutorial_AA" );
			Radio.MessageT( "Tutorial_AB" );
			Radio.MessageT( "Tutorial_AC" );
			Radio.MessageT( "Tutorial_AD" );
			Radio.MessageT( "Tutorial_AE" );
			return true;
		} else if( Player.finishedMissions == 1 ) {
			Radio.MessageT( "Tutorial_BC" );
			Radio.MessageT( "Tutorial_BD" );
			Radio.MessageT( "Tutorial_BE" );
			return true;
		}
		return false;
	}

	//---------------------------------------------------------------------------
	//	tutorial for base menu
	private void ResetTutorialBase ()
	{
		if( IsFinished() )
			return;

		// Set first so the restored step's MessageBox is shown again.
		showInfo = true;
		if( Player.finishedMissions == 1 ) {
			SetStep( eTutorial.firstBase );
		} else if( Player.finishedMissions == 2 ) {
			SetStep( eTutorial.secondBase );
		} else if( Player.finishedMissions == 3 ) {
			if( step < 62 ) {
				SetStep( eTutorial.thirdBase );
			} else if( step > 62 ) {
				SetStep( eTutorial.startMission4 );
			}
		} else if( Player.finishedMissions == 4 ) {

			if( step < 63 ) {
				if( GetMaxPilotLevelsSum() <= 1 ) {
					SetStep( eTutorial.trainPilots );
				} else {
					SetStep( eTutorial.upgradePlanes );
				}
			} else if( step > 63 ) {
				SetStep( eTutorial.startMission5 );
			}
		} else if( step == 62 ) {
			SetStep( eTutorial.trainPilots );
		} else if( step == 63 ) {
			SetStep( eTutorial.buyPlanes );
		}
	}

	public static bool ShowPilots ()
	{
		return 
			step >= 57 &&
			step != 62 &&
			step != 63;
	}

	/// <summary>
	/// Lets outside code end a base step; showInfo makes the next step's box appear.
	/// </summary>
	public static void StepFinished ()
	{
		SetNextStep();
		showInfo = true;
	}

	public IEnumerator TutorialBase ()
	{
		if( IsFinished() )
			yield break;

		Log( "TutorialBase - before ResetTutorialBase step: " + (eTutorial)step + " Player.finishedMissions: " + Player.finishedMissions );
		ResetTutorialBase();
		Log( "TutorialBase - after ResetTutorialBase step: " + (eTutorial)step );

		// Snapshot before the first wait, so pilots hired after this point count for step 57.
		pilotsCount = Player.GetPilotsCount();
		yield return new WaitForSeconds( 1f );

		while( true ) {
			switch( step ) {
			case 10 :
				MessageBox.Show( Trl.Get( "t_Tutorial_BA" ) );
				SetNextStep();
				// Sets plane 0 to state 0 and plane 1 to state 1, and tops fuel up to 600; step 30
				// does the same with 900.
				Player.GetPlayerPlane( 0 ).state = 0;
				Player.GetPlayerPlane( 1 ).state = 1;
				if( Player.GetFuel() < 600 )
					Player.AddFuel( 600 - Player.GetFuel() );
				break;

			case 11 :
				if( !MessageBox.IsOpen() ) {
					MessageBox.Show( Trl.Get( "t_Tutorial_BB" ) );
					SetNextStep();
				}
				break;

			case 12 :
				if( !MessageBox.IsOpen() ) {
					SetStep( eTutorial.startMission2 );
				}
				break;
			case 30 :
				MessageBox.Show( Trl.Get( "t_Tutorial_CA" ) );
				if( ControllerInput.HaveUIInputFromJoystick() && BaseMenu.instance ) {
					BaseMenu.instance.controllerWindowMenuButtons.SelectObject( BaseMenu.instance.menuButtonHangar );
				}
				SetNextStep();
				Player.GetPlayerPlane( 0 ).state = 0;
				Player.GetPlayerPlane( 1 ).state = 1;
				if( Player.GetFuel() < 900 )
					Player.AddFuel( 900 - Player.GetFuel() );
				break;

			case 31 :
				if( BaseMenu.hangarView ) {
					MessageBox.Show( Trl.Get( "t_Tutorial_CB" ) );
					SetNextStep();
				}
				break;

			case 32 :
				if( !MessageBox.IsOpen() ) {
					MessageBox.Show( Trl.Get( "t_Tutorial_CC" ) );
					SetNextStep();
				}
				break;

			case 33 :
				// Both planes must be in state 1; step 34 goes back here if either leaves it.
				if( Player.GetPlayerPlane( 0 ).state == 1 && Player.GetPlayerPlane( 1 ).state == 1 ) {
					// Each box waits for the previous one to close, so no message replaces another
					// still open.
					while( MessageBox.IsOpen() )
						yield return null;

					MessageBox.Show( Trl.Get( "t_Tutorial_CD" ) );
					SetNextStep();
					if( ControllerInput.HaveUIInputFromJoystick() ) {
						while( MessageBox.IsOpen() )
							yield return null;
						if( BaseMenu.instance && BaseMenu.instance.hangarCloseButton.activeInHierarchy ) {
							BaseMenu.instance.hangarCloseButton.SendMessage( "Click" );
							BaseMenu.instance.planesCloseButton.SendMessage( "Click" );
							// One frame passes after the close clicks before the briefing button
							// is selected.
							yield return null;
							BaseMenu.instance.controllerWindowMenuButtons.SelectObject( BaseMenu.instance.menuButtonBriefing );
						}
					}
				}
				break;

			case 34 :
				if( Player.GetPlayerPlane( 0 ).state != 1 || Player.GetPlayerPlane( 1 ).state != 1 ) {
					SetPrevStep();
				}
				break;

			case 50:
				SetNextStep();
				break;

			case 51 :
				if( showInfo ) {
					while( MessageBox.IsOpen() )
						yield return null;

					MessageBox.Show( Trl.Get( "t_Tutorial_D" ) );
					showInfo = false;
				}
				// Opening the resources menu moves on; step 59 then waits for it to close.
				if( ResourcesMenu.isOpen ) {
					SetStep( eTutorial.tmpResourcesStep );
					showInfo = true;
				}
				break;

			case 59 :
				if( showInfo ) {
					while( MessageBox.IsOpen() )
						yield return null;

					MessageBox.Show( Trl.Get( "t_Tutorial_D2" ) );
					showInfo = false;
				}
				if( !ResourcesMenu.isOpen ) {
					SetStep( eTutorial.raiseStructures );
					showInfo = true;
				}
				break;

			case 52 :
				if( showInfo ) {
					while( MessageBox.IsOpen() )
						yield return null;

					MessageBox.Show( Trl.Get( "t_Tutorial_E" ) );
					showInfo = false;
				}
				// showInfo is not reset here; step 60 sets it when the structures menu closes.
				if( StructuresMenu.isOpen ) {
					SetStep( eTutorial.tmpRaiseStructures );
				}
				break;

			case 60 :
				if( !StructuresMenu.isOpen ) {
					SetStep( eTutorial.learnSkills );
					showInfo = true;
				}
				break;

			case 53 :
				if( showInfo ) {
					while( MessageBox.IsOpen() )
						yield return null;

					MessageBox.Show( Trl.Get( "t_Tutorial_F" ) );
					showInfo = false;
				}
				if( Player.GetSkillsNum() > 0 ) {
					SetStep( eTutorial.learnSkillsDone );
				}
				break;

			case 64 :
				// Needs a learned skill and the learn window closed; it then grants one bombers
				// token and one fighters token.
				if( Player.GetSkillsNum() > 0 && !learnWindow.activeSelf ) {
					SetStep( eTutorial.startMission4 );
					Premium.AddToken( eToken.callBombers );
					Premium.AddToken( eToken.callFighters );

					showInfo = true;
				}
				break;

			// Steps 62 and 63 only show their message; this loop never changes the step from them,
			// so only other code or ResetTutorialBase on a later run moves it.
			case 62:
				if( showInfo ) {
					while( MessageBox.IsOpen() )
						yield return null;

					MessageBox.Show( Trl.Get( "t_Tutorial_SM4" ) );
					showInfo = false;
				}

				break;
			case 54 :
				if( showInfo ) {
					while( MessageBox.IsOpen() )
						yield return null;

					MessageBox.Show( Trl.Get( "t_Tutorial_G" ) );
					showInfo = false;
				}
				if( GetMaxPilotLevelsSum() > 1 ) {
					SetStep( eTutorial.trainPilotsDone );
				}
				break;

			case 65 :
				if( GetMaxPilotLevelsSum() > 1 && !trainWindow.activeSelf ) {
					SetStep( eTutorial.upgradePlanes );
					showInfo = true;
				}
				break;

			case 55 :
				// Waits silently until four missions are finished.
				if( Player.finishedMissions < 4 )
					break;

				if( showInfo ) {
					while( MessageBox.IsOpen() )
						yield return null;

					MessageBox.Show( Trl.Get( "t_Tutorial_H" ) );
					showInfo = false;
				}
				if( IsAnyPlaneUpgraded() ) {
					SetStep( eTutorial.upgradePlanesDone );
				}
				break;

			case 66 :
				if( IsAnyPlaneUpgraded() && !upgradeWindow.activeSelf ) {
					SetStep( eTutorial.startMission5 );
					showInfo = true;
				}
				break;

			case 63 :
				if( showInfo ) {
					while( MessageBox.IsOpen() )
						yield return null;

					MessageBox.Show( Trl.Get( "t_Tutorial_SM5" ) );
					if( ControllerInput.HaveUIInputFromJoystick() ) {
						while( MessageBox.IsOpen() )
							yield return null;
						if( BaseMenu.instance && BaseMenu.instance.hangarCloseButton.activeInHierarchy ) {
							BaseMenu.instance.hangarCloseButton.SendMessage( "Click" );
							BaseMenu.instance.planesCloseButton.SendMessage( "Click" );
							yield return null;
							BaseMenu.instance.controllerWindowMenuButtons.SelectObject( BaseMenu.instance.menuButtonBriefing );
						}
					}
					showInfo = false;
				}
				break;

			case 56 :
				if( showInfo ) {
					while( MessageBox.IsOpen() )
						yield return null;

					MessageBox.Show( Trl.Get( "t_Tutorial_I" ) );
					showInfo = false;
				}
				if( Player.GetNonPremiumPlanesCount() > 2 ) {
					SetNextStep();
					showInfo = true;
				}
				break;

			case 57 :
				if( showInfo ) {
					while( MessageBox.IsOpen() )
						yield return null;

					MessageBox.Show( Trl.Get( "t_Tutorial_J" ) );
					showInfo = false;
				}
				if( pilotsCount < Player.GetPilotsCount() ) {
					SetNextStep();
					showInfo = true;
				}
				break;

			case 58 :
				if( showInfo ) {
					while( MessageBox.IsOpen() )
						yield return null;

					MessageBox.Show( Trl.Get( "t_Tutorial_K" ) );
					showInfo = false;

					// The final message jumps straight to the end of the base tutorial.
					SetStep( eTutorial.endTutorialBase );
				}
				break;

			default :
				break;
			}

			yield return new WaitForSeconds( 0.1f );
		}
	}

	private bool IsAnyPlaneUpgraded ()
	{
		// Null slots in the planes array are skipped.
		PlayerPlane[] planes = Player.GetPlanesArray();
		foreach( PlayerPlane p in planes )
			if( p != null && p.HasAnyUpgrade() )
				return true;
		
		return false;
	}

	/// <summary>
	/// Returns the highest sum of the first four skill values over all pilots, or 0 with no pilots
	/// array. For example, skills {1,1,0,0} give 2, which is above the threshold of 1 used by step
	/// 54 and ResetTutorialBase.
	/// </summary>
	private int GetMaxPilotLevelsSum ()
	{
		if( Player.pilots == null )
			return 0;

		var maxSum = 0;
		for( var i=0; i<Player.pilots.Length; i++ ) {
			var sum = 0;
			for( var n=0; n<4; n++ ) {
				sum += Player.pilots[ i ].skills[ n ];
			}
			if( sum > maxSum )
				maxSum = sum;
		}
		return maxSum;
	}
}
