using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private bool isDead;

    public bool IsDead{
        get{
            return isDead;
        }
        set{
            isDead = value;
        }
    }

    //hết máu thì kết thúc level
    public void Die(){
        GameController.Instance.GameOver();
    }

    //hồi sinh: bỏ những gì GameOver đã làm với player
    public void PlayerRespawn(){
        isDead = false;
        GetComponent<Animator>().SetBool("isBleed", false);
    }
}
