/*
 * Drives the player-level UI: the progress bars, the level number label, and a level badge sprite
 * with its label colour. refreshPlayerLevel first handles pending chest rewards. Otherwise it
 * animates the user's visual experience and level toward the real values, level by level, after
 * showing an experience tutorial whose callbacks start the animation. Each completed visual level
 * saves and notifies the main menu. Reaching the real experience saves, ends the vis state and may
 * open the booster tutorial or the barrels menu. m_eCurrState is vis while an animation sequence
 * is in progress.
 */
using UnityEngine;
public class PlayerLevel : MiSingleton<PlayerLevel>
{
public enum State{done,vis}
public ProgressBar m_ProgressBar;
public ProgressBarCustom m_ProgressBarCustom;
public UILabel m_uiLabelLevel;
static public State m_eCurrState=State.done;
private NoahUser m_noahUserCurrent;
private UserHandler m_UserHandler;
public int[]m_arGraphicAtLevel;
public string[]m_arLevelGraphicsName;
public Color[]m_arColorForLabel;
public UISprite m_uiSpriteLevelIndex;
private CoroLerp m_coroLerp=new CoroLerp();
private void Start(){m_UserHandler=UserHandler.instance;}
/// <summary>
/// Stops any running animation and shows the real experience and level directly, without updating
/// the visual values.
/// </summary>
public void refreshPlayerLevelInstant(){m_coroLerp.stop(false);
m_noahUserCurrent=m_UserHandler.playerUser;
if(m_ProgressBar){m_ProgressBar.updateProgress(m_noahUserCurrent.m_fExperience/m_noahUserCurrent.fTotalXPToCompleteCurrentLevel(m_UserHandler.xpSetting,m_noahUserCurrent.m_iLevel));}
if(m_ProgressBarCustom){m_ProgressBarCustom.updateProgress(m_noahUserCurrent.m_fExperience
/m_noahUserCurrent.fTotalXPToCompleteCurrentLevel(m_UserHandler.xpSetting,m_noahUserCurrent.m_iLevel));}
// The label shows m_iLevel plus one, so internal level 0 displays as 1.
updateLevelVis(m_noahUserCurrent.m_iLevel+1);}
public void refreshPlayerLevel()
{
m_eCurrState=State.vis;m_coroLerp.stop(false);
if(m_UserHandler)
{
m_noahUserCurrent=m_UserHandler.playerUser;
// A stored chest takes priority over the experience animation. The main menu's level-up handling
// is called instead, and the state is set back to done.
if(GameState.Instance.m_Chest!=null)
{
m_eCurrState=State.done;
MenuHandler.instance.m_menuMain.onLevelUp();return;
}
else if(GameState.Instance.m_listShopItemAmountLists[(int)ShopItem.ItemID.CharacterBundleHippoMonkeyChestReward]>0)
{
Chest chest=new Chest();
chest.m_lShopItem=Reward.instance.randomBarrelPiecesUnique(2);
GameState.Instance.m_Chest=chest;
GameState.Instance.m_listShopItemAmountLists[(int)ShopItem.ItemID.CharacterBundleHippoMonkeyChestReward]=0;
GameState.save(false);
m_eCurrState=State.done;
MenuHandler.instance.m_menuMain.onLevelUp();return;
}
// The state stays vis until the animation chain reaches finAndSave, or the snap branch resets it.
visPlayerProgress();
}
else
{
m_eCurrState=State.done;
if(GameState.Instance.m_bBoosterTutorial)
{Tutorial.instance.display(LocaText.Str.tut_booster,true,null,null,null);}
else if(GameState.Instance.m_lNewBarrelTiles.Count>0||GameState.Instance.m_bPremiumTutorial)
{
MenuHandler.instance.m_menuMain.onSelectBarrels();
}
}
}
private void visPlayerProgress(){float fVisExperience=m_noahUserCurrent.m_fVisExperience;int iVisLevel=m_noahUserCurrent.m_iVisLevel;
// If the visual level has caught up, only the remaining experience within this level needs
// animating. If there is nothing to animate, the bars snap to the real values and the follow-up
// tutorial or barrels menu runs at once.
if(iVisLevel==m_noahUserCurrent.m_iLevel){
if(fVisExperience<m_noahUserCurrent.m_fExperience){
Tutorial.instance.display(LocaText.Str.tut_experience,true,animateToEndExperience,null,animateToEndExperience);
}
else{m_noahUserCurrent.m_fVisExperience=m_noahUserCurrent.m_fExperience;
m_noahUserCurrent.m_iVisLevel=m_noahUserCurrent.m_iLevel;
if(m_ProgressBar){m_ProgressBar.updateProgress(m_noahUserCurrent.m_fExperience/m_noahUserCurrent.fTotalXPToCompleteCurrentLevel(m_UserHandler.xpSetting,m_noahUserCurrent.m_iLevel));}
if(m_ProgressBarCustom){m_ProgressBarCustom.updateProgress(m_noahUserCurrent.m_fExperience
/m_noahUserCurrent.fTotalXPToCompleteCurrentLevel(m_UserHandler.xpSetting,m_noahUserCurrent.m_iLevel));}
updateLevelVis(m_noahUserCurrent.m_iLevel+1);
m_eCurrState=State.done;
MenuHandler.instance.m_uiSounds.gainEXP(false);
if(GameState.Instance.m_bBoosterTutorial&&!Tutorial.instance.GetTutorial(LocaText.Str.tut_booster).m_bSeen)
{Tutorial.instance.display(LocaText.Str.tut_booster,true,null,null,null);}
else if(GameState.Instance.m_lNewBarrelTiles.Count>0||GameState.Instance.m_bPremiumTutorial)
{MenuHandler.instance.m_menuMain.onSelectBarrels();}
}}
else{
// If the visual level is behind, it animates to the end of the current visual level first.
// visCompleteLevelFinished then advances the visual level by one.
Tutorial.instance.display(LocaText.Str.tut_experience,true,animateToNextLevel,null,animateToNextLevel);}}
private void animateToEndExperience(){
MenuHandler.instance.m_uiSounds.gainEXP(true);
m_coroLerp.start(this,AnimationCurve.Linear(0,0,1,1),m_noahUserCurrent.m_fVisExperience,m_noahUserCurrent.m_fExperience,visExperience,finAndSave,1,MiTime.TimeMode.deltaTime);}
private void animateToNextLevel(){
MenuHandler.instance.m_uiSounds.gainEXP(true);
// The lerp runs over one time unit from the current visual experience to the full threshold of the
// visual level. Each step goes through visExperience.
m_coroLerp.start(this,AnimationCurve.Linear(0,0,1,1),m_noahUserCurrent.m_fVisExperience,m_noahUserCurrent.
fTotalXPToCompleteCurrentLevel(m_UserHandler.xpSetting,m_noahUserCurrent.m_iVisLevel),visExperience,visCompleteLevelFinished,1,MiTime.TimeMode.deltaTime);}
private void visExperience(float _fValue){m_noahUserCurrent.m_fVisExperience=_fValue;
if(m_ProgressBar){m_ProgressBar.updateProgress(_fValue/m_noahUserCurrent.fTotalXPToCompleteCurrentLevel(m_UserHandler.xpSetting,m_noahUserCurrent.m_iVisLevel));}
if(m_ProgressBarCustom){m_ProgressBarCustom.updateProgress(_fValue/m_noahUserCurrent.fTotalXPToCompleteCurrentLevel(m_UserHandler.xpSetting,m_noahUserCurrent.m_iVisLevel));}
updateLevelVis(m_noahUserCurrent.m_iVisLevel+1);}
/// <summary>
/// Resets the visual experience to zero for the next level, saves, plays the level-up sound and
/// calls the main menu's onLevelUp.
/// </summary>
private void visCompleteLevelFinished(){m_noahUserCurrent.m_fVisExperience=0;m_noahUserCurrent.m_iVisLevel++;
if(m_ProgressBar){m_ProgressBar.updateProgress(m_noahUserCurrent.m_fVisExperience/m_noahUserCurrent.fTotalXPToCompleteCurrentLevel(m_UserHandler.xpSetting,m_noahUserCurrent.m_iVisLevel));}
if(m_ProgressBarCustom){m_ProgressBarCustom.updateProgress(m_noahUserCurrent.m_fVisExperience
/m_noahUserCurrent.fTotalXPToCompleteCurrentLevel(m_UserHandler.xpSetting,m_noahUserCurrent.m_iVisLevel));}
updateLevelVis(m_noahUserCurrent.m_iVisLevel+1);
save();MenuHandler.instance.m_uiSounds.levelUp();MenuHandler.instance.m_menuMain.onLevelUp();}
private void finAndSave(){m_eCurrState=State.done;
save();
if(GameState.Instance.m_bBoosterTutorial&&!Tutorial.instance.GetTutorial(LocaText.Str.tut_booster).m_bSeen)
{Tutorial.instance.display(LocaText.Str.tut_booster,true,null,null,null);}
else if(GameState.Instance.m_lNewBarrelTiles.Count>0||GameState.Instance.m_bPremiumTutorial)
{MenuHandler.instance.m_menuMain.onSelectBarrels();}
MenuHandler.instance.m_uiSounds.gainEXP(false);
}
/// <summary>
/// Scans thresholds from the last entry down and uses the first one below the level. With
/// thresholds {0,10,20} and level 15, index 1 supplies the sprite and the label colour. The badge
/// is left unchanged if the threshold and name arrays differ in length.
/// </summary>
private void updateLevelVis(int _iLevel)
{
m_uiLabelLevel.text=_iLevel.ToString();
if(m_arGraphicAtLevel.Length==m_arLevelGraphicsName.Length)
{
for(int i=m_arGraphicAtLevel.Length-1;i>=0;i--)
{
if(m_arGraphicAtLevel[i]<_iLevel){
m_uiSpriteLevelIndex.spriteName=m_arLevelGraphicsName[i];
m_uiSpriteLevelIndex.MakePixelPerfect();
m_uiLabelLevel.color=m_arColorForLabel[i];
break;}}}
}
private void save(){GameState.save(false);}
}
