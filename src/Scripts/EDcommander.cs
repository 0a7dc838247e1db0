/*
 * Runs the tutorial as a numbered series of dialog steps held in dialogTurn, each shown by Tap in
 * English or Russian according to the saved language. Awake caches the language, the pointer and
 * its Animation, a base point just above Platform (1) and the dialog's text object, and Start
 * calls Tap once to show step 1. A plain Tap moves on one step, but steps that wait for a player
 * action set specialCommand, which stops the advance so further taps only repeat that step. The
 * matching UnlockNN method, called by other scripts such as SliderScriptED, clears the flag and
 * calls Tap to move on. Along the way, steps build the tower and reveal or lock controls, and step
 * 28 closes the dialog and starts the match.
 */
using UnityEngine;
using UnityEngine.UI;

//Tutorial hardcoded as a sequence of dialogs
public class EDcommander : MonoBehaviour
{
    //Language of the game
    protected string lang;

    /// <summary>
    /// Animation component on the pointer object; step 16 plays its PointerScale clip on it.
    /// </summary>
    public Animation anim;

    /// <summary>
    /// Prefab cloned in step 5 to build the tower, 18 layers of 3 blocks, 54 clones in all.
    /// </summary>
    public GameObject block;
    /// <summary>
    /// Pointer object found by name in Awake; step 16 moves it over the Push tool icon and makes
    /// its Image visible.
    /// </summary>
    public GameObject pointer;
    /// <summary>
    /// Base point of the tower: the position of Platform (1) raised by 0.22 on y, computed once in
    /// Awake.
    /// </summary>
    private Vector3 platform;
    /// <summary>
    /// Current tutorial step: 0 before Start, 1 to 28 while the dialog runs, and 29 after step 28
    /// has closed it. SliderScriptED reads it to know when step 22 is active.
    /// </summary>
    public int dialogTurn;

    /// <summary>
    /// First child of Dialog Window; every step writes its line into the Text component on this
    /// object.
    /// </summary>
    protected GameObject TEXT;

    /// <summary>
    /// Set once the tower has been spawned, so a later run of the step 5 branch does not spawn a
    /// second tower.
    /// </summary>
    public bool generated;

    /// <summary>
    /// While true, Tap leaves dialogTurn unchanged, so the current step waits for its UnlockNN call
    /// instead of moving on with a tap.
    /// </summary>
    public bool specialCommand;

    /// <summary>
    /// Every lookup is by object name, so Game Controller, POINTER, Platform (1) and Dialog Window
    /// must all be present when the scene loads.
    /// </summary>
    private void Awake()
    {
        lang = GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowLang();
        pointer = GameObject.Find("POINTER");
        anim = pointer.GetComponent<Animation>();
        // Example: Platform (1) at (0, 1, 0) gives platform (0, 1.22, 0), the point the tower
        // layers in step 5 are stacked from.
        platform = new Vector3(
            GameObject.Find("Platform (1)").transform.position.x,
            GameObject.Find("Platform (1)").transform.position.y + 0.22f,
            GameObject.Find("Platform (1)").transform.position.z
        );
        TEXT = GameObject.Find("Dialog Window").transform.GetChild(0).gameObject;
    }

    private void Start()
    {
        // With dialogTurn at 0 and specialCommand false, this first Tap raises dialogTurn to 1 and
        // shows the greeting.
        Tap();
    }

    /// <summary>
    /// Advances the step unless it is held, then runs the branch for the current step. Each branch
    /// writes the line for "Eng" or "Rus" into TEXT, and some also enable, disable or move scene
    /// objects.
    /// </summary>
    public void Tap()
    {
        // A held step keeps its number, so the same branch runs again below; for example, tapping
        // during step 14 re-enables TotalBlockCommanderED and rewrites "Tap on block!" without
        // moving on.
        if(!specialCommand)
        {
            dialogTurn++;
        }
        // Steps 1 to 4 only change the dialog text.
        if (dialogTurn == 1)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Hello, dear friend! Welcome to the Jenga Mobile!";
            } else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Здравствуй, дорогой друг ! Добро пожаловать в Jenga Mobile!";
            }
        }
        else if (dialogTurn == 2)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "At first, you have to understand what is Jenga Mobile looks like.";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Сперва нам надо разобраться, что же это такое - Jenga Mobile.";
            }
        }
        else if (dialogTurn == 3)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "OK. Jenga is a kind of the table games. No, it WAS a kind of table games - now you can play it on your mobile devices! But first you need to learn some rules, aren't you?";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "О'кей. Дженга - это разновидность настольных игр. Точнее, она была настольной игрой, но теперь вы можете играть в неё и на своем мобильном устройстве! Но сперва надо разобраться в правилах игры, не так ли?";
            }
        }
        else if (dialogTurn == 4)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Sooo, we need some time to prepare something . . .";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Тааак, пару секунд на подготовку . . .";
            }
        }
        else if (dialogTurn == 5)
        {
            // The step 5 text below is written on every run of this branch, while the spawning
            // inside this check happens only once.
            if (!generated)
            {
                // Layer i sits at platform.y + 0.31 * i, so layer 1 is 0.31 and layer 18 is 5.58
                // above the base point. The three blocks of each layer are 0.62 apart.
                for (int i = 1; i <= 18; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        // Odd layers spread their blocks along x with z rotation -180, and even
                        // layers spread them along z with z rotation -270, so each layer lies
                        // across the one below it.
                        if ((i % 2 != 0))
                        {
                            if (j == 0)
                            {
                                // In odd layers, j = 0, 1 and 2 give x offsets of +0.62, 0 and
                                // -0.62 around the base point.
                                Instantiate(block, new Vector3(platform.x + 0.62f, platform.y + 0.31f * i, platform.z), Quaternion.Euler(90f, 0f, -180f));
                            }
                            if (j == 1)
                            {
                                Instantiate(block, new Vector3(platform.x, platform.y + 0.31f * i, platform.z), Quaternion.Euler(90f, 0f, -180f));
                            }
                            if (j == 2)
                            {
                                Instantiate(block, new Vector3(platform.x - 0.62f, platform.y + 0.31f * i, platform.z), Quaternion.Euler(90f, 0f, -180f));
                            }
                        }
                        if ((i % 2 == 0))
                        {
                            if (j == 0)
                            {
                                // In even layers, j = 0, 1 and 2 give z offsets of +0.62, 0 and
                                // -0.62 around the base point.
                                Instantiate(block, new Vector3(platform.x, platform.y + 0.31f * i, platform.z + 0.62f), Quaternion.Euler(90f, 0f, -270f));
                            }
                            if (j == 1)
                            {
                                Instantiate(block, new Vector3(platform.x, platform.y + 0.31f * i, platform.z), Quaternion.Euler(90f, 0f, -270f));
                            }
                            if (j == 2)
                            {
                                Instantiate(block, new Vector3(platform.x, platform.y + 0.31f * i, platform.z - 0.62f), Quaternion.Euler(90f, 0f, -270f));
                            }
                        }
                    }
                }
                generated = true;
            }
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Well, it's a tower of blocks, and looks like they are made of wood . . . Doesn't matter.";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Хорошо, это  башня из блоков, и мне кажется, что они сделаны из дерева . . . Не важно.";
            }
        }
        else if (dialogTurn == 6)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "The main goal of the game is to not let the tower fall. Well, it will be great if the tower falls during your opponent's turn :)";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Основная цель игры - не дать упасть башне. Впрочем, будет неплохо, если она все же упадет, но во время хода вашего оппонента :)";
            }
        }
        else if (dialogTurn == 7)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = ". . . Hey! Did you say something?";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = ". . . Эй! Ты что-то сказал?";
            }
        }
        else if (dialogTurn == 8)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Oh, dear! I really forgot presenting you your opponent!";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Точно! Я забыл представить тебе твоего оппонента!";
            }
        }
        else if (dialogTurn == 9)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = ". . . Don't worry. He always forget something.";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = ". . . Не волнуйся. Он постоянно о чем-то забывает.";
            }
        }
        else if (dialogTurn == 10)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Listen, don't bother me! I'm trying to train a newbie, understand?";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Слушай, только не надо начинать! Я пытаюсь обучить новичка, понял?";
            }
        }
        else if (dialogTurn == 11)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = ". . . Okey, okey, don't be angry. I'm already leaving!";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Ладно, ладно, не сердись. Я уже ухожу!";
            }
        }
        else if (dialogTurn == 12)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "So what are we staying at? Yeah. So, you have to not let the tower to fall and trying to survive until your opponent's lose.";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Гмм . . . На чем мы остановились? Ага. Итак, твоя задача - не дать упасть башне, то есть дождаться момента, когда эта башня свалится во время хода противника.";
            }
        }
        else if (dialogTurn == 13)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Well, some words about controls. At first we need to highlight a block that we want to manipulate. Let's try!";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "И да, несколько слов про управление. Для начала нам надо выделить блок, которым ты хочешь управлять. Попробуй!";
            }
        }
        else if (dialogTurn == 14)
        {
            // From this step TotalBlockCommanderED on Game Controller is enabled. The flag set
            // below holds the dialog here until Unlock14 clears it, and Unlock14 is the only
            // UnlockNN method that can release step 14.
            GameObject.Find("Game Controller").GetComponent<TotalBlockCommanderED>().enabled = true;
            specialCommand = true;
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Tap on block!";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Нажми на блок!";
            }
        }
        else if (dialogTurn == 15)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Great! You have 3 tools to interact with all blocks in scene except blocks in 2 highest layers.";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Неплохо! У тебя есть 3 инструмента для взаимодействия со всеми блоками, кроме тех, что в двух верхних ярусах.";
            }
        }
        else if (dialogTurn == 16)
        {
            // Reveals the Push tool by showing its icon (first child) and making its Toggle
            // usable, while Pull and Rotate stay hidden until step 28.
            GameObject.Find("Push_control").transform.GetChild(0).gameObject.GetComponent<Image>().enabled = true;
            GameObject.Find("Push_control").GetComponent<Toggle>().interactable = true;
            // The pointer takes the icon's x and y with z fixed at 1.0, then is shown and
            // animated; PlayMode.StopAll stops any other clip on the pointer first.
            pointer.transform.position = new Vector3(GameObject.Find("Push_control").transform.GetChild(0).gameObject.transform.position.x, GameObject.Find("Push_control").transform.GetChild(0).gameObject.transform.position.y, 1.0f);
            pointer.GetComponent<Image>().enabled = true;
            anim.Play("PointerScale", PlayMode.StopAll);
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Re-tap on the block and tap on first tool in the tool bar!";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Еще раз нажми на блок и выбери первый инструмент!";
            }
            // Held until Unlock16 is called while the dialog is still on step 16.
            specialCommand = true;
        }
        else if (dialogTurn == 17)
        {
            // The Push toggle is locked and switched off, so the tool has to be chosen again in
            // step 18. Unlock18 checks isOn, so if the toggle stayed on, step 18 could pass on the
            // earlier selection.
            GameObject.Find("Push_control").GetComponent<Toggle>().interactable = false;
            GameObject.Find("Push_control").GetComponent<Toggle>().isOn = false;
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Great! Now you can push block which you highlighted before! Let's try?";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Хорошо! Теперь ты можешь выталкивать выделенный блок выбранным инструментом. Попробуем?";
            }
        }
        else if (dialogTurn == 18)
        {
            // Step 17 is not held, so the next tap lands here and unlocks the Push toggle for the
            // second exercise.
            GameObject.Find("Push_control").GetComponent<Toggle>().interactable = true;
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Choose the block and the tool again and hold your finger on the block which you chose!";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Заново выбери блок, инструмент и удерживай палец на выбранном тобой блоке!";
            }
            // Held until Unlock18 is called on step 18 with the Push toggle switched on.
            specialCommand = true;
        }
        else if (dialogTurn == 19)
        {
            // Same lock and reset of the Push tool as in step 17, now that the push exercise is
            // done.
            GameObject.Find("Push_control").GetComponent<Toggle>().interactable = false;
            GameObject.Find("Push_control").GetComponent<Toggle>().isOn = false;
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Great! Now in the right bottom you'll see the control panel. It will help you with operationg with block which you'll put on the top of the tower!";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Отлично! Теперь в правом нижнем углу ты увидишь панель управления. Она поможет тебе с размещением блока наверху твоей башни!";
            }
            // The BlockTranslate canvas stays hidden during this explanation and is shown again at
            // step 20.
            GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = false;
        }
        else if (dialogTurn == 20)
        {
            // Shows the placement panel again before its buttons are described.
            GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = true;
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "There's some interesting buttons on it. To situate block in horizontal dimension, use the navigation buttons (arrows). To rotate the block, use left and right top buttons. And finally, to place the block, you need to confirm your selection by center button. Try?";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "На панели есть несколько интересных кнопок. Чтобы размещать блок в горизонтальной плоскости, используй кнопки навигации, или стрелочки. Чтобы повернуть блок, используй верхние левую и правую кнопки. и наконец, чтобы разместить блок, тебе надо подтвердить все действия центральной кнопкой. Попробуем?";
            }
            // Held until Unlock20 is called while the dialog is on step 20.
            specialCommand = true;
        }
        else if (dialogTurn == 21)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Well, how to move block we've figured out. But now our camera is on the top of the tower and we can't see any block at her bottom! What should we do now?";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "В общем, как управлять блоком, мы разобрались. Но теперь наша камера находится сверху башни и мы не можем увидеть блоки, расположенные ниже! Что же делать?";
            }
        }
        else if (dialogTurn == 22)
        {
            // Reveals the camera height slider by making it interactable and showing the Image
            // under child 0 and under the first child of children 1 and 2.
            GameObject.Find("Slider").GetComponent<Slider>().interactable = true;

            GameObject.Find("Slider").transform.GetChild(0).gameObject.GetComponent<Image>().enabled = true;
            GameObject.Find("Slider").transform.GetChild(1).gameObject.transform.GetChild(0).GetComponent<Image>().enabled = true;
            GameObject.Find("Slider").transform.GetChild(2).gameObject.transform.GetChild(0).GetComponent<Image>().enabled = true;

            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Now a camera height adjuster appears on the right side of your screen. The higher is the value of the regulator, the higher the camera will rise. Try it!";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Теперь справа на экране появился регулятор высоты положения камеры. Чем выше значенике регулятора, тем выше поднимется камера. Проверь!";
            }
            // SliderScriptED calls Unlock22 on each frame of step 22 once the slider value is
            // below its max minus 3. With the max of 6 set in its Awake, the player must drag the
            // slider under 3.
            specialCommand = true;
        }
        else if (dialogTurn == 23)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Well done! You've managed all main controls. I would never have thought that I would do it, but I would have to call my assistant. By the way, you already know him . . .";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "Великолепно! Ты справился с управлением. Не думал, что когда-нибудь это скажу, но похоже, что мне действительно надо позвать своего помощника. Кстати, мне кажется, или вы уже с ним знакомы? . . .";
            }
        }
        else if (dialogTurn == 24)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = ". . . Hello again! I saw that this \"guide\" tried to teach you something. Well, if you don't mind, I'll check your skills, right?)";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = ". . . И снова здравствуй! Я видел, что этот \"экскурсовод\" пытался тебе что-то объяснить. Что ж, если ты не против, я проверю твои умения, идет?)";
            }
        }
        else if (dialogTurn == 25)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = "Oh, dear! I completely forgot to say - you still have some other tools for interaction and . . .";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = "О нет! Я совершенно забыл сказать - у тебя ведь есть еще инструменты для взаимодействия и . . .";
            }
        }
        else if (dialogTurn == 26)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = ". . . Hey, slow down! You've just told him all about rules - please, do not bother me now, right?";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = ". . . Эй, притормозни! Ты уже рассказал ему все про правила - пожалуйста, не мешай мне сейчас, ладно?";
            }
        }
        else if (dialogTurn == 27)
        {
            if (lang == "Eng")
            {
                TEXT.GetComponent<Text>().text = ". . . Heh, he really always forgets something . . . All right, let's start the battle!)";
            }
            else if (lang == "Rus")
            {
                TEXT.GetComponent<Text>().text = ". . . Ха, он действительно постоянно что-то забывает . . . Ну ладно, начнем же битву!";
            }
        }
        else if (dialogTurn == 28)
        {
            // Closes the tutorial by hiding the dialog window and its text, and shows the Menu
            // image, the Pull and Rotate icons and the Turn text for the match.
            GameObject.Find("Dialog Window").GetComponent<Image>().enabled = false;
            GameObject.Find("Dialog Window").transform.GetChild(0).GetComponent<Text>().enabled = false;
            GameObject.Find("Menu").GetComponent<Image>().enabled = true;
            GameObject.Find("Pull_control").transform.GetChild(0).GetComponent<Image>().enabled = true;
            GameObject.Find("Rotate_control").transform.GetChild(0).GetComponent<Image>().enabled = true;
            GameObject.Find("Turn").GetComponent<Text>().enabled = true;

            // BlockDestroyerED on Platform reports a fallen block through GameOver on this
            // camera's WinOrLoseED, so both components are switched on together as the match
            // begins.
            Camera.main.GetComponent<WinOrLoseED>().enabled = true;
            GameObject.Find("Platform").GetComponent<BlockDestroyerED>().enabled = true;
            // With the flag held and the step moved to 29, later Tap calls neither advance nor
            // match any branch, so the dialog stays closed.
            specialCommand = true;
            dialogTurn++;
        }
    }
    /// <summary>
    /// Ends the step 14 wait. It does not check dialogTurn, so any call clears the hold and moves
    /// the dialog on by exactly one step.
    /// </summary>
    public void Unlock14()
    {
        specialCommand = false;
        Tap();
    }
    /// <summary>
    /// Ends the step 16 wait; calls on any other step are ignored, so a stray call cannot skip
    /// ahead.
    /// </summary>
    public void Unlock16()
    {
        if(dialogTurn == 16)
        {
            specialCommand = false;
            Tap();
        }
    }
    /// <summary>
    /// Ends the step 18 wait, but only while the Push toggle is on, which means the player has
    /// chosen the tool again.
    /// </summary>
    public void Unlock18()
    {
        if (dialogTurn == 18 && GameObject.Find("Push_control").GetComponent<Toggle>().isOn)
        {
            specialCommand = false;
            Tap();
        }
    }
    /// <summary>
    /// Ends the step 20 wait; calls on any other step are ignored.
    /// </summary>
    public void Unlock20()
    {
        if (dialogTurn == 20)
        {
            specialCommand = false;
            Tap();
        }
    }
    /// <summary>
    /// Ends the step 22 wait. SliderScriptED keeps calling this every frame while the slider is
    /// low, and once Tap has moved to 23, neither its check nor this one passes again.
    /// </summary>
    public void Unlock22()
    {
        if (dialogTurn == 22)
        {
            specialCommand = false;
            Tap();
        }
    }
}
