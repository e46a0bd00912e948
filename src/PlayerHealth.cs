using UnityEngine;
using UnityEngine.UI;
using Invector.vCharacterController;
using GravityBox.AngryDroids;

public class PlayerHealth : MonoBehaviour
{
    public Image healthbar;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Eases toward the health ratio, about 10 times per second, instead of jumping. Max health
        // of zero divides by zero.
        healthbar.fillAmount = Mathf.Lerp(healthbar.fillAmount,(MyGameManager.instance.Player[MyGameManager.instance.PlayerId].GetComponent<vThirdPersonController>().currentHealth / MyGameManager.instance.Player[MyGameManager.instance.PlayerId].GetComponent<vThirdPersonController>().maxHealth),Time.deltaTime * 10);
    }
}
