/*
 * Holds at most one active dialogue and draws it as a fixed-size text box into the window buffer.
 * StartDialogue rewinds the dialogue to its first message and marks it active; NextDialogueMessage
 * advances it, and once the dialogue has no further message the manager ends it and drops the
 * reference. Drawing happens only when the render pass calls RenderAt, so the other methods just
 * request a render.
 */
using System;
using System.Collections.Generic;
using Game.Systems;

namespace Game.Managers;

public class ADialogueManager
{
    /// <summary>
    /// Null until StartDialogue and again after EndDialogue.
    /// </summary>
    private DialogueSystems _currentDialogue;
    private bool _isDialogueActive = false;
    
    // Taille de la boîte de dialogue
    public const int BoxWidth = 60;
    /// <summary>
    /// Five rows are the top border, three text rows and the bottom border; the prompt sits on the
    /// row below, so the box uses six rows from startY.
    /// </summary>
    public const int BoxHeight = 5;

    public bool IsDialogueActive => _isDialogueActive;

    // Démarrer un dialogue
    public void StartDialogue(DialogueSystems dialogue)
    {
        _currentDialogue = dialogue;
        // Reusing a finished dialogue object starts it again from message 0.
        _currentDialogue.CurrentMessageIndex = 0;
        _isDialogueActive = true;
        AWindowManager.RequestRender();
    }

    // Afficher le message actuel
    public void DisplayCurrentMessage()
    {
        if (_currentDialogue == null || !_isDialogueActive)
            return;

        AWindowManager.RequestRender();
    }

    // Passer au message suivant
    public bool NextDialogueMessage()
    {
        if (!_isDialogueActive || _currentDialogue == null)
            return false;

        // A false return ends the dialogue and tells the caller there is no message left to show.
        if (!_currentDialogue.NextMessage())
        {
            EndDialogue();
            return false;
        }

        DisplayCurrentMessage();
        return true;
    }

    // Terminer le dialogue
    private void EndDialogue()
    {
        _isDialogueActive = false;
        _currentDialogue = null;
        AWindowManager.RequestRender();
    }

    // Méthode appelée pendant le rendu
    public void RenderAt(int startY)
    {
        if (!_isDialogueActive || _currentDialogue == null)
            return;

        string currentMessage = _currentDialogue.GetCurrentMessage();
        DrawDialogueBoxToBuffer(currentMessage, startY);
    }

    private void DrawDialogueBoxToBuffer(string message, int startY)
    {
        // With colour replacement off, the default colours are passed and left unwritten, so cells
        // keep the colours already in the buffer; 58 dashes plus two corners make 60 columns.
        AWindowManager.AddStringToBuffer(0, startY, "+" + new string('-', Math.Max(2, BoxWidth - 2)) + "+", false);
        // A width of 56 leaves room for the "| " and " |" edges.
        var wrapped = WrapText(message, Math.Max(1, BoxWidth - 4));
        // Only the first three wrapped lines are shown; anything further is not drawn.
        for (int i = 0; i < 3; i++)
        {
            string lineContent = (i < wrapped.Count) ? wrapped[i] : string.Empty;
            // Padding to 56 makes each row 60 wide, so the box overwrites whatever was drawn
            // beneath it.
            string line = "| " + lineContent.PadRight(Math.Max(0, BoxWidth - 4)) + " |";
            AWindowManager.AddStringToBuffer(0, startY + 1 + i, line, false);
        }
        // BoxHeight - 1 puts the bottom border at startY + 4, right after the three text rows.
        AWindowManager.AddStringToBuffer(0, startY + BoxHeight - 1, "+" + new string('-', Math.Max(2, BoxWidth - 2)) + "+", false);
        AWindowManager.AddStringToBuffer(0, startY + BoxHeight, "Appuyez sur D pour continuer...", false);
    }

    // Gérer le wrapping du texte
    private List<string> WrapText(string text, int maxWidth)
    {
        var lines = new List<string>();
        // Runs of spaces collapse; empty or all-space text yields no lines and the box shows three
        // blank rows.
        var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string currentLine = "";

        foreach (var word in words)
        {
            // With maxWidth 10, "hello" then "world" needs 6 more, 11 > 10, so "hello" is flushed
            // and "world" starts the next line.
            int addLen = (currentLine.Length > 0) ? 1 + word.Length : word.Length;
            if (currentLine.Length + addLen <= maxWidth)
            {
                currentLine += (currentLine.Length > 0 ? " " : "") + word;
            }
            else
            {
                if (currentLine.Length > 0)
                    lines.Add(currentLine);
                // A word longer than maxWidth goes alone on its line unbroken, and PadRight does
                // not shorten it.
                currentLine = word;
            }
        }

        if (currentLine.Length > 0)
            lines.Add(currentLine);

        return lines;
    }
}
