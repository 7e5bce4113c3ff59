/*
 * End-of-level results screen held as a singleton. Show drives the whole flow. It sets up the two
 * package offers and wires the OK button, then adds the player's bonuses to score and gold. It
 * derives up to three stars from the win, the target score and the remaining-time ratio, and saves
 * gold, the level record and task states. Finally it starts a star animation that enables OK when
 * it ends. On a win it also chains package dialogs through BattleUIPackage.buyCall, with
 * CheckStarToPackage comparing the shared index counter to starNum to decide when the chain stops.
 * Start disables OK's collider so the player cannot leave before the animation has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;
using Growth;
using OvRes;
using DG.Tweening;


	public class WinLevelController : BaseSingleton<WinLevelController>
	{
        /// <summary>
        /// Values match the integers in a task config's Target string, which GetTaskTargets parses.
        /// </summary>
        public enum TaskTargetType
        {
            CompleteLevel = 1,
            AllStar = 2
        }

		/// <summary>
		/// Activated once the star animation has finished.
		/// </summary>
		public GameObject effect;

		private Transform star;
		private Transform gridDesc;
		private UISprite bg;
		private UILabel score, addScore;
		private UILabel gold, addGold;
		private GameObject ok;

        /// <summary>
        /// Star count from the most recent Show, kept so that CheckStarToPackage can read it from
        /// inside buyCall callbacks.
        /// </summary>
        int starNum;

        /// <summary>
        /// Counts package steps let through the chain; it starts at 1 and only CheckStarToPackage
        /// changes it.
        /// </summary>
        int index = 1;

        //PK
        private Transform leftPk;
        private Transform rightPk;

		/// <summary>
		/// Caches direct children with FindChild and deeper labels with RecursiveSearch, so these
		/// names must exist in the prefab hierarchy.
		/// </summary>
		void Awake()
		{
			base.Awake();
			star = transform.FindChild ("StarContainer");
			gridDesc = transform.FindChild ("GridDesc");
			bg = transform.FindChild ("Bg").GetComponent<UISprite> ();

			score = UITools.RecursiveSearch (transform, "ScoreValue").GetComponent<UILabel> ();
			addScore = UITools.RecursiveSearch (transform, "ScoreValueAdd").GetComponent<UILabel> ();
			gold = UITools.RecursiveSearch (transform, "GoldValue").GetComponent<UILabel> ();
			addGold = UITools.RecursiveSearch (transform, "GoldValueAdd").GetComponent<UILabel> ();
			ok = transform.FindChild ("OkLevelButton").gameObject;

            leftPk = transform.FindChild("LeftPK");
            rightPk = transform.FindChild("RightPK");
		}

        void Start()
        {
            // OK stays unclickable until PlayStarAnim re-enables its collider at its end.
            ok.GetComponent<BoxCollider>().enabled = false;
        }

		public void Show(GameResult result)
		{
            // The package offers are set before anything else so that they match the result.
            InitBoxProp(result);

            // The handler captures result: a win hides this panel and shows the luck draw, while a
            // loss loads MainUI and, when the NewGuide key exists, first sets IsLevel.
            UIEventListener.Get(ok).onClick = (go) => 
            {
                if (result == GameResult.Win)
                {
                    gameObject.SetActive(false);
                    BaseSingleton<SettlementController>.Instance.luckDraw.gameObject.SetActive(true);
                }
                else
                {
                    if (PlayerPrefs.HasKey("NewGuide"))
                    {
                        LocalMode.Instance.IsLevel = true;
                    }
                    Loader.LoadScene("MainUI");
                }
			};
			bg.spriteName = result == GameResult.Win ? "icon_shengli" : "icon_shibai";
			MainCharacter.GetInstance ().counterTimeController.transform.parent.GetComponent<SphereCollider> ().isTrigger = false;

			// Bonuses are added and then truncated by the cast; e.g. Score 1000 with ScoreAdd 0.2
			// gives 1000 + 200 = 1200.
			int s = GameData.GetInstance ().Score;
			s += (int)(s * LocalMode.Instance.playerInfo.ScoreAdd);
			gamedef.LevelDefine cfg = LevelConfigHelper.Instance.Get (LocalMode.Instance.playerInfo.LevelID);
			bool c1 = result == GameResult.Win;
			// Each condition beyond the first also requires the win, so a loss scores all three as
			// false.
			bool c2 = c1 && s >= cfg.TargetScore;
            CountdownController ctrl = MainCharacter.GetInstance ().CountdownController;
			// Compares the countdown's remaining share of maxTime with TargetHP; for example, a
			// ratio of 0.75 meets a TargetHP of 0.5.
			bool c3 = c1 && ctrl.countdown / ctrl.maxTime >= cfg.TargetHP;
			gridDesc.GetChild (0).GetComponent<UILabel> ().text = string.Format ("[2D0000FF]1 :完成通关[-][E25626FF]({0})[-]", c1 ? "完成" : "未完成");
			gridDesc.GetChild (1).GetComponent<UILabel> ().text = string.Format ("[2D0000FF]2 :累计分数{0}[-][E25626FF]({1})[-]", cfg.TargetScore, c2? "完成" : "未完成");
			// TargetHP is shown as a percentage and rounded by Convert.ToInt32, e.g. 0.5 becomes
			// 50.
			int v = Convert.ToInt32 (cfg.TargetHP * 100.0F);
			string str3 = string.Format ("[2D0000FF]3 :{0}%以上的血量通关[-][E25626FF]({1})[-]", v, c3 && c1 ? "完成" : "未完成");
			gridDesc.GetChild (2).GetComponent<UILabel> ().text = str3;

			score.text = s.ToString ();
			// The bonus is shown as a percentage, e.g. ScoreAdd 0.2 displays "20%)".
			addScore.text = (LocalMode.Instance.playerInfo.ScoreAdd * 100.0F).ToString () + "%)";
			int g = GameData.GetInstance ().CoinNumber;
			g += (int)(g * LocalMode.Instance.playerInfo.CoinAdd);
			gold.text = g.ToString ();
			addGold.text = (LocalMode.Instance.playerInfo.CoinAdd * 100.0F).ToString () + "%)";

			//save gold
			int count = BaseSingleton<SaveDataManager>.Instance.Get<int> ("Gold");
			// The bonus-adjusted gold is added to the stored total, so every call to Show adds
			// more gold.
			BaseSingleton<SaveDataManager>.Instance.Save (count + g, "Gold");

			// Each true condition adds one star, giving 0 to 3 stars; e.g. a win that meets the
			// score target but not the ratio yields 1 + 1 + 0 = 2.
			int starNum = Convert.ToInt32 (c2) + Convert.ToInt32(c3 && c1) + Convert.ToInt32(c1);
            this.starNum = starNum; 
            // Must follow the assignment above, because the package chain reads this.starNum.
            OpenPackageDialog(result);

			StartCoroutine (PlayStarAnim (starNum, result));

			// A win saves the level as Complete and a loss as Unlock. An existing record is
			// rewritten only when the new star count is higher, so an equal or lower result keeps
			// the old record.
			if (result == GameResult.Win) {
				SaveDataManager.LevelData levelData 
					= BaseSingleton<SaveDataManager>.Instance.GetLevelData (LocalMode.Instance.playerInfo.LevelID);
				if (levelData == null) {
					BaseSingleton<SaveDataManager>.Instance.SaveLevelData (new SaveDataManager.LevelData (
						LocalMode.Instance.playerInfo.LevelID, SaveDataManager.LevelType.Complete, starNum
					));
				} else if (levelData.starCount < starNum) {
					BaseSingleton<SaveDataManager>.Instance.SaveLevelData (new SaveDataManager.LevelData (
						LocalMode.Instance.playerInfo.LevelID, SaveDataManager.LevelType.Complete, starNum
					));
				}
			} else {
				SaveDataManager.LevelData levelData 
					= BaseSingleton<SaveDataManager>.Instance.GetLevelData (LocalMode.Instance.playerInfo.LevelID);
				if (levelData == null) {
					BaseSingleton<SaveDataManager>.Instance.SaveLevelData (new SaveDataManager.LevelData (
						LocalMode.Instance.playerInfo.LevelID, SaveDataManager.LevelType.Unlock, starNum
					));
				} else if (levelData.starCount < starNum) {
					BaseSingleton<SaveDataManager>.Instance.SaveLevelData (new SaveDataManager.LevelData (
						LocalMode.Instance.playerInfo.LevelID, SaveDataManager.LevelType.Unlock, starNum
					));
				}
			}

			//check task state
			TaskCheck ();
			// Task checks run after the level record is saved, so TaskCheck sees this result.
			CheckTaskCount ();
		}

		/// <summary>
		/// Update level open count counter.
		/// </summary>
		void CheckTaskCount()
		{
			// Each call adds one to the saved "LvlCount". Task 2002 is marked Complete only when
			// the count reaches 3 or more and the task is still Undone; e.g. the third Show
			// completes it.
			int count = BaseSingleton<SaveDataManager>.Instance.Get<int> ("LvlCount");
			count++;
			BaseSingleton<SaveDataManager>.Instance.Save (count, "LvlCount");

			SaveDataManager.TaskData taskData = BaseSingleton<SaveDataManager>.Instance.GetTaskData (2002);
			if (count >= 3 && taskData.state == SaveDataManager.TaskData.TaskState.Undone) {
				BaseSingleton<SaveDataManager>.Instance.SaveTaskData (new SaveDataManager.TaskData (
					2002, SaveDataManager.TaskData.TaskState.Complete
				));
			}
		}

		/// <summary>
		/// Every child of the star container is animated in order, shrinking from scale 5.5 to 1
		/// over 0.5 s with a bounce, and the next star starts 0.3 s later. Only the first starCount
		/// stars get their particle child played and a white tint, and a loss forces that count to
		/// 0. Example: 3 stars with starCount 2 light the first two, and the loop ends after about
		/// 0.9 s.
		/// </summary>
		IEnumerator PlayStarAnim(int starCount, GameResult result)
		{
			int index = 0;
			float time = 0.5F;
			float scale = 5.5F;
            if (result==GameResult.Lose)
            {
                starCount = 0;
            }
			while (true)
			{
				Transform s = star.GetChild (index);

				s.localScale = Vector3.one*scale;
				s.DOScale (1, time).SetEase (Ease.OutBounce);

				UISprite sprite = s.GetComponent<UISprite> ();
				if (index < starCount)
				{
					s.GetChild (0).gameObject.SetActive (true);
					s.GetChild (0).GetComponent<ParticleSystem> ().Play ();
					sprite.color = Color.white;
				}

				yield return new WaitForSeconds (time - 0.2F);

				index++;
				if (index >= star.childCount) {
					break;
				}
			}

            effect.SetActive(true);
            // The new-guide attack callback fires only on a win before the NewGuide key exists.
            if (!PlayerPrefs.HasKey("NewGuide") && result == GameResult.Win)
            {
                GlobalEvent.DispatchNewGuideCallback(NewGuideTrigger.NewGuideType.Attack);
            }
            // Re-enabling OK comes last, so the player can leave only after every star and the
            // effect have been shown.
            ok.GetComponent<BoxCollider>().enabled = true;
		}

        /// <summary>
        /// Updates task.
        /// </summary>
        void TaskCheck()
        {
            // For every unlocked level, the task linked in the level config is checked against the
            // saved record; the flag is recomputed for each level.
            List<SaveDataManager.LevelData> allUnlockLevel = BaseSingleton<SaveDataManager>.Instance.GetUnlockAllLevelData();

            bool flag = false;

            if (allUnlockLevel != null)
            {
                foreach (SaveDataManager.LevelData data in allUnlockLevel)
                {
                    gamedef.LevelDefine levelConfig = LevelConfigHelper.Instance.Get(data.levelID);
                    gamedef.TaskMainDefine taskConfig = TaskConfigHelper.Instance.Get(levelConfig.LinkTaskID);

                    List<TaskTargetType> taskTargets = GetTaskTargets(taskConfig.Target);

                    //done flag for each target
                    bool df1 = true;
                    bool df2 = true;

                    foreach (TaskTargetType type in taskTargets)
                    {
                        switch (type)
                        {
                            case TaskTargetType.CompleteLevel:

                                df1 = (data.type == SaveDataManager.LevelType.Complete);

                                break;
                            case TaskTargetType.AllStar:

                                df2 = (data.starCount == 3);

                                break;
                        }
                    }

                    flag = df1 && df2;

                    if (flag)
                    {
                        SaveDataManager.TaskData saveData = BaseSingleton<SaveDataManager>.Instance.GetTaskData(taskConfig.ID);

                        // A task is marked Complete only when a saved entry exists and is still
                        // Undone, so completed tasks are never rewritten.
                        if (saveData != null && saveData.state == SaveDataManager.TaskData.TaskState.Undone)
                        {
                            BaseSingleton<SaveDataManager>.Instance.SaveTaskData(new SaveDataManager.TaskData(
                                taskConfig.ID, SaveDataManager.TaskData.TaskState.Complete
                                ));
                        }

                    }

                }
            }
        }

        List<TaskTargetType> GetTaskTargets(string target)
        {
            // Splits on '/', e.g. "1/2" gives [CompleteLevel, AllStar]; int.Parse throws
            // FormatException on any non-numeric part, including an empty string.
            string[] tarArr = target.Split('/');

            List<TaskTargetType> ret = new List<TaskTargetType>();

            foreach (string str in tarArr)
            {
                ret.Add((TaskTargetType)int.Parse(str));
            }

            return ret;
        }

        /// <summary>
        /// initial box
        /// </summary>
        /// <param name="result"></param>
        private void InitBoxProp(GameResult result)
        {
            // Picks one package id for each PK slot by result; any other result leaves both slots
            // unchanged.
            switch (result)
            {
                case GameResult.Win:
                    LuckDrawController.InitPackageBuyInfor(leftPk.GetChild(0),10004);
                    LuckDrawController.InitPackageBuyInfor(rightPk.GetChild(0), 80005);
                    break;
                case GameResult.Lose:
                    LuckDrawController.InitPackageBuyInfor(leftPk.GetChild(0), 80004);
                    LuckDrawController.InitPackageBuyInfor(rightPk.GetChild(0), 10006);
                    break;
            }
        }

        /// <summary>
        /// Open some package
        /// </summary>
        private void OpenPackageDialog(GameResult result)
        {
            // Runs only on a win once NewGuideID is above 11. Package 10010 opens at once, and
            // each later step is stored in buyCall and runs when BattleUIPackage invokes it,
            // giving the order 10010, 10015, 10016 and then LastPackage. Each step is gated by
            // CheckStarToPackage. Example: starNum 2 with index 1 passes the first check, which
            // makes index 2, so buying 10010 opens 10015. The second check then fails, and its own
            // callback replaces the chain. With starNum 3, 10016 opens as well.
            if (result == GameResult.Win)
            {
                if (LocalMode.Instance.NewGuideID <= 11)
                {
                    return;
                }

                BaseSingleton<BattleUIPackage>.Instance.onSDK = true;
                switch (BaseSingleton<SDKManager>.Instance.PackageType)
                {
                    case SDKManager.PackageTypeEnum.MoreDialog:
                        BaseSingleton<BattleUIPackage>.Instance.OpenUI(10010, BattleUIPackage.Type.Small, false);

                        if (!CheckStarToPackage(SDKManager.PackageTypeEnum.MoreDialog))
                        {
                            return;
                        }

                        // Clearing and then reassigning replaces whatever callback an earlier step
                        // left in buyCall.
                        BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                        BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
                        {
                            BaseSingleton<BattleUIPackage>.Instance.OpenUI(10015, BattleUIPackage.Type.Small, false);


                            if (!CheckStarToPackage(SDKManager.PackageTypeEnum.MoreDialog))
                            {
                                return;
                            }

                            BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                            BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
                            {
                                BaseSingleton<BattleUIPackage>.Instance.OpenUI(10016, BattleUIPackage.Type.Small, false);

                                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                                BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
                                {
                                    LastPackage();
                                };
                            };
                        };         
                        break;
                    case SDKManager.PackageTypeEnum.LessDialog:
                        BaseSingleton<BattleUIPackage>.Instance.OpenUI(10010, BattleUIPackage.Type.Small, false);

                        if (!CheckStarToPackage(SDKManager.PackageTypeEnum.LessDialog))
                        {
                            return;
                        }

                        BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                        BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
                        {
                            BaseSingleton<BattleUIPackage>.Instance.OpenUI(10015, BattleUIPackage.Type.Small, false);


                            if (!CheckStarToPackage(SDKManager.PackageTypeEnum.LessDialog))
                            {
                                return;
                            }

                            BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                            BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
                            {
                                BaseSingleton<BattleUIPackage>.Instance.OpenUI(10016, BattleUIPackage.Type.Small, false);

                                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                                BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
                                {
                                    LastPackage();
                                };
                            };
                        };
                        break;
                    case SDKManager.PackageTypeEnum.NormalDialog:
                        BaseSingleton<BattleUIPackage>.Instance.OpenUI(10010, BattleUIPackage.Type.Small, false);


                        if (!CheckStarToPackage(SDKManager.PackageTypeEnum.NormalDialog))
                        {
                            return;
                        }

                        BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                        BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
                        {
                            BaseSingleton<BattleUIPackage>.Instance.OpenUI(10015, BattleUIPackage.Type.Small, false);


                            if (!CheckStarToPackage(SDKManager.PackageTypeEnum.NormalDialog))
                            {
                                return;
                            }

                            BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                            BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
                            {
                                BaseSingleton<BattleUIPackage>.Instance.OpenUI(10016, BattleUIPackage.Type.Small, false);

                                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                                BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
                                {
                                    // NormalDialog differs from the other two branches only in
                                    // that the final package appears on levels above 10003.
                                    if (LocalMode.Instance.playerInfo.LevelID > 10003)
                                    {
                                        LastPackage();
                                    }
                                };
                            };
                        };
                        break;
                }
            }
        }

        /// <summary>
        /// Tips star level enough;break when not
        /// </summary>
        /// <returns></returns>
        private bool CheckStarToPackage(SDKManager.PackageTypeEnum type)
        {
            // Once index reaches starNum, buyCall is replaced by a callback that opens the last
            // package and false stops the chain; otherwise index is advanced and the caller
            // continues. With starNum 0 or 1 and index starting at 1, the first check already
            // fails.
            if (index >= starNum)
            {
                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                BaseSingleton<BattleUIPackage>.Instance.buyCall = () =>
                {
                    if (type == SDKManager.PackageTypeEnum.NormalDialog)
                    {
                        if (LocalMode.Instance.playerInfo.LevelID > 10003)
                        {
                            LastPackage();
                        }
                    }
                    else
                    {
                        LastPackage();
                    }
                };

                return false;
            }
            index += 1;

            return true;
        }

        /// <summary>
        /// Last Package
        /// </summary>
        private void LastPackage()
        {
            // An even LevelID opens package 10004 and an odd one opens 10006; either purchase
            // callback restores Time.timeScale to 1.
            if (LocalMode.Instance.playerInfo.LevelID % 2 == 0)
            {
                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                BaseSingleton<BattleUIPackage>.Instance.OpenUI(10004, BattleUIPackage.Type.Small, false);
                BaseSingleton<BattleUIPackage>.Instance.buyCall = () => 
                {
                    Time.timeScale = 1.0F;
                };
                
            }
            else
            {
                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;//用于上一个礼包的buycall
                BaseSingleton<BattleUIPackage>.Instance.OpenUI(10006, BattleUIPackage.Type.Small, false);
                BaseSingleton<BattleUIPackage>.Instance.buyCall = () => 
                {
                    Time.timeScale = 1.0F;
                };
            }
        }
	}
