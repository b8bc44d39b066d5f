/*
 * Menu that loads a prototype scene by name. Each public Show method passes one ProtoEnum value to
 * ShowProto, which maps it to a scene. SceneManager.LoadScene then loads that scene in single
 * mode, replacing the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIPTMenu : UIController
{
    public void ShowCardFighterProto()
    {
        ShowProto(ProtoEnum.CardFighter);
    }

    public void ShowCardFighterMultiplayerProto()
    {
        ShowProto(ProtoEnum.CardFighterMP);
    }

    public void ShowTetrisAttackProto()
    {
        ShowProto(ProtoEnum.TetrisAttack);
    }

    public void ShowCATSHeroesProto()
    {
        ShowProto(ProtoEnum.CATSHeroes);
    }

    public void ShowBallzProto()
    {
        ShowProto(ProtoEnum.Ballz);
    }

    public void ShowBallzProtoSinglePlayer()
    {
        ShowProto(ProtoEnum.BallzSP);
    }

    public virtual void ShowProto(ProtoEnum protoId)
    {
        // Enum values without a case match nothing and load no scene. Each named scene must be in
        // the build settings for LoadScene to find it.
        switch (protoId)
        {
            case ProtoEnum.CardFighter:
                SceneManager.LoadScene("CFPTScene");
                break;
            case ProtoEnum.CardFighterMP:
                SceneManager.LoadScene("CFPTMultiplayerScene");
                break;
            case ProtoEnum.TetrisAttack:
                SceneManager.LoadScene("TAPTScene");
                break;
            case ProtoEnum.CATSHeroes:
                SceneManager.LoadScene("CHPTEditorScene");
                break;
            case ProtoEnum.Ballz:
                SceneManager.LoadScene("BPTMPScene");
                break;
            case ProtoEnum.BallzSP:
                SceneManager.LoadScene("BPTSingleScene");
                break;
        }
    }
}
