<?php
// Stand-in for the framework's development-server router: hands each request to index.php in the
// working folder (app/public).
require getcwd() . '/index.php';
