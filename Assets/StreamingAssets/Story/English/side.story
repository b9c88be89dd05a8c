Aide: This is the called script.
