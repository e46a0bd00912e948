using UnityEngine;

public class PizzaScene : MonoBehaviour
{
    public GameObject pizza1, pizza2;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Pizza1Activation()
    {
        pizza1.SetActive(true);

    }
    public void Pizza2Activation()
    {
        pizza2.SetActive(true);
    }
}
